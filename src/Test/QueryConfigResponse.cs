/*
 * Holds the reply to a configuration query: an error code under tag 0, a configuration script as a
 * string under tag 1, and a string-to-string map under tag 2. ReadFrom requires all three tags,
 * and Display prints them in the same order.
 */
using System;
using System.Collections.Generic;
using System.Text;
namespace Test
{

    [Serializable]
    public sealed class QueryConfigResponse : Wup.Jce.JceStruct
    {
        public QueryConfigResponse()
        {
        }

        // errcode
        private int _errCode;
        public int errCode
        {
            get { return _errCode; }
            set { _errCode = value; }
        }

        // oconfig => 配置脚本string类型
        private string _oconfig = string.Empty;
        public string oconfig
        {
            get { return _oconfig; }
            set { _oconfig = value; }
        }

        // dconfig => 配置脚本map类型
        private Dictionary<string, string> _dconfig;
        /// <summary>
        /// Unlike the string field, the backing map starts as null, so a new instance has no map
        /// until one is set or read.
        /// </summary>
        public Dictionary<string, string> dconfig
        {
            get { return _dconfig; }
            set { _dconfig = value; }
        }

        public override void WriteTo(Wup.Jce.JceOutputStream _os)
        {
            _os.Write(this.errCode, 0);
            _os.Write(this.oconfig, 1, false);
            _os.Write(this.dconfig, 2);
        }

        public override void ReadFrom(Wup.Jce.JceInputStream _is)
        {
            this.errCode = _is.Read(this.errCode, 0, true);
            this.oconfig = _is.Read(this.oconfig, 1, true);
            // The stream returns the map as object, so the cast restores its declared type.
            this.dconfig = (Dictionary<string, string>) _is.Read(this.dconfig, 2, true);
        }

        public override void Display(StringBuilder _os, int _level)
        {
            Wup.Jce.JceDisplayer _ds = new Wup.Jce.JceDisplayer(_os, _level);
            _ds.Display(errCode, "errCode");
            _ds.Display(oconfig, "oconfig");
            _ds.Display(dconfig, "dconfig");
        }

    }

}
