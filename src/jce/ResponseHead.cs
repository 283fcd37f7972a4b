/*
 * Holds the header of a reply: a request id, a command id, an error code and a user id string,
 * under JCE tags 0 to 3. ReadFrom requires all four tags, so input that lacks any of them fails to
 * read. Display prints them in tag order.
 */
using System;
using System.Text;
namespace jce
{
    [Serializable]
    public sealed class ResponseHead : Wup.Jce.JceStruct
    {
        public ResponseHead()
        {
        }

        // requestId
        private int _requestId;
        /// <summary>
        /// requestId and cmdId use tags 0 and 1, the same numbers as in RequestHead, so both heads
        /// put these ids first.
        /// </summary>
        public int requestId
        {
            get { return _requestId; }
            set { _requestId = value; }
        }

        // cmdId
        private int _cmdId;
        public int cmdId
        {
            get { return _cmdId; }
            set { _cmdId = value; }
        }

        // errCode
        private int _errCode;
        public int errCode
        {
            get { return _errCode; }
            set { _errCode = value; }
        }

        // sUserid
        private string _sUserid = string.Empty;
        /// <summary>
        /// Starts as string.Empty, not null, so a new head that is written before being filled
        /// still has a string for tag 3.
        /// </summary>
        public string sUserid
        {
            get { return _sUserid; }
            set { _sUserid = value; }
        }

        public override void WriteTo(Wup.Jce.JceOutputStream _os)
        {
            _os.Write(this.requestId, 0);
            _os.Write(this.cmdId, 1);
            _os.Write(this.errCode, 2);
            _os.Write(this.sUserid, 3, false);
        }

        public override void ReadFrom(Wup.Jce.JceInputStream _is)
        {
            this.requestId = _is.Read(this.requestId, 0, true);
            this.cmdId = _is.Read(this.cmdId, 1, true);
            this.errCode = _is.Read(this.errCode, 2, true);
            this.sUserid = _is.Read(this.sUserid, 3, true);
        }

        public override void Display(StringBuilder _os, int _level)
        {
            Wup.Jce.JceDisplayer _ds = new Wup.Jce.JceDisplayer(_os, _level);
            _ds.Display(requestId, "requestId");
            _ds.Display(cmdId, "cmdId");
            _ds.Display(errCode, "errCode");
            _ds.Display(sUserid, "sUserid");
        }

    }

}
