/*
 * Describes an entry-point action with a URL, two single-byte type codes, two reserve strings and
 * a nested ReportEvent, stored under JCE tags 0 to 5. WriteTo, ReadFrom and Display go through the
 * fields in the same tag order. ReadFrom requires only the URL and the two byte fields, and it
 * reads the ReportEvent as a nested struct under tag 5.
 */
using System;
using System.Text;
namespace jce
{
    /// <summary>
    /// /  首页入口接口协议
    ///</summary>
    [Serializable]
    public sealed class Action : Wup.Jce.JceStruct
    {
        public Action()
        {
        }

        // url
        private string _url = string.Empty;
        public string url
        {
            get { return _url; }
            set { _url = value; }
        }

        // cachetype
        private byte _cacheType;
        /// <summary>
        /// Stored as a C# byte, so values range from 0 to 255, like preReadType.
        /// </summary>
        public byte cacheType
        {
            get { return _cacheType; }
            set { _cacheType = value; }
        }

        // prereadtype
        private byte _preReadType;
        public byte preReadType
        {
            get { return _preReadType; }
            set { _preReadType = value; }
        }

        /// <summary>
        /// 预留参数1
        /// </summary>
        private string _reserve1 = string.Empty;
        public string reserve1
        {
            get { return _reserve1; }
            set { _reserve1 = value; }
        }

        /// <summary>
        /// 预留参数2
        /// </summary>
        private string _reserve2 = string.Empty;
        public string reserve2
        {
            get { return _reserve2; }
            set { _reserve2 = value; }
        }

        /// <summary>
        /// 逻辑上报字段
        /// </summary>
        private ReportEvent _reportEvent;
        /// <summary>
        /// Starts as null. When the input has no tag 5, ReadFrom keeps whatever value the field
        /// already holds.
        /// </summary>
        public ReportEvent reportEvent
        {
            get { return _reportEvent; }
            set { _reportEvent = value; }
        }

        public override void WriteTo(Wup.Jce.JceOutputStream _os)
        {
            _os.Write(this.url, 0, false);
            _os.Write(this.cacheType, 1);
            _os.Write(this.preReadType, 2);
            _os.Write(this.reserve1, 3, false);
            _os.Write(this.reserve2, 4, false);
            _os.Write(this.reportEvent, 5);
        }

        /// <summary>
        /// A new instance read from input that lacks tags 3 and 4 keeps string.Empty in both
        /// reserve fields.
        /// </summary>
        public override void ReadFrom(Wup.Jce.JceInputStream _is)
        {
            this.url = _is.Read(this.url, 0, true);
            this.cacheType = _is.Read(this.cacheType, 1, true);
            this.preReadType = _is.Read(this.preReadType, 2, true);
            this.reserve1 = _is.Read(this.reserve1, 3, false);
            this.reserve2 = _is.Read(this.reserve2, 4, false);
            // Tag 5 is optional, and the stream returns an object, so the cast restores the
            // ReportEvent type.
            this.reportEvent = ( ReportEvent )_is.Read( this.reportEvent , 5 , false );
        }

        public override void Display(StringBuilder _os, int _level)
        {
            Wup.Jce.JceDisplayer _ds = new Wup.Jce.JceDisplayer(_os, _level);
            _ds.Display(url, "url");
            _ds.Display(cacheType, "cacheType");
            _ds.Display(preReadType, "preReadType");
            _ds.Display(reserve1, "reserve1");
            _ds.Display(reserve2, "reserve2");
            _ds.Display(reportEvent, "reportEvent");
        }
    }
}
