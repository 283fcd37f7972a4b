/*
 * Wraps a single integer under JCE tag 0. ReadFrom requires that tag, and WriteTo and Display
 * handle only this one field.
 */
using System;
using System.Text;
namespace jce
{
    [Serializable]
    public sealed class ChannelListRequest : Wup.Jce.JceStruct
    {
        public ChannelListRequest()
        {
        }

        /// <summary>
        /// 纯展示icon对应频道数据版本号
        /// </summary>
        private int _OBSOLETE_version;
        /// <summary>
        /// Starts at 0 on a new instance, so a request written without setting it sends 0 under tag
        /// 0.
        /// </summary>
        public int OBSOLETE_version
        {
            get { return _OBSOLETE_version; }
            set { _OBSOLETE_version = value; }
        }

        public override void WriteTo(Wup.Jce.JceOutputStream _os)
        {
            _os.Write(this.OBSOLETE_version, 0);
        }

        public override void ReadFrom(Wup.Jce.JceInputStream _is)
        {
            this.OBSOLETE_version = _is.Read(this.OBSOLETE_version, 0, true);
        }

        public override void Display(StringBuilder _os, int _level)
        {
            Wup.Jce.JceDisplayer _ds = new Wup.Jce.JceDisplayer(_os, _level);
            _ds.Display(OBSOLETE_version, "OBSOLETE_version");
        }
    }

}
