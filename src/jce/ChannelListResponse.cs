/*
 * Holds a channel list reply: a return code under tag 0, an integer under tag 1, and a list of
 * ChannelListItem structs under tag 2. ReadFrom requires the first two tags but not the list, so a
 * reply without channels still reads. Display prints the three fields in tag order.
 */
using System;
using System.Collections.Generic;
using System.Text;
namespace jce
{

    [Serializable]
    public sealed class ChannelListResponse : Wup.Jce.JceStruct
    {
        public ChannelListResponse()
        {
        }

        // 返回码，0表示正常
        private int _errCode;
        public int errCode
        {
            get { return _errCode; }
            set { _errCode = value; }
        }

        /// <summary>
        /// 纯展示icon对应频道数据版本号
        /// </summary>
        private int _OBSOLETE_version;
        public int OBSOLETE_version
        {
            get { return _OBSOLETE_version; }
            set { _OBSOLETE_version = value; }
        }

        // 频道列表
        private List<ChannelListItem> _list;
        /// <summary>
        /// Starts as null and stays null after ReadFrom when tag 2 is absent, so readers must check
        /// it before iterating.
        /// </summary>
        public List<ChannelListItem> list
        {
            get { return _list; }
            set { _list = value; }
        }

        public override void WriteTo(Wup.Jce.JceOutputStream _os)
        {
            _os.Write(this.errCode, 0);
            _os.Write(this.OBSOLETE_version, 1);
            _os.Write(this.list, 2);
        }

        public override void ReadFrom(Wup.Jce.JceInputStream _is)
        {
            this.errCode = _is.Read(this.errCode, 0, true);
            this.OBSOLETE_version = _is.Read(this.OBSOLETE_version, 1, true);
            // The cast restores the list type from the object the stream returns.
            this.list = (List<ChannelListItem>) _is.Read(this.list, 2, false);
        }

        public override void Display(StringBuilder _os, int _level)
        {
            Wup.Jce.JceDisplayer _ds = new Wup.Jce.JceDisplayer(_os, _level);
            _ds.Display(errCode, "errCode");
            _ds.Display(OBSOLETE_version, "OBSOLETE_version");
            _ds.Display(list, "list");
        }
    }

}
