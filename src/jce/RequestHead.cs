/*
 * Holds the header of a request: integer request and command ids, a QUA client description, app id
 * and guid strings, a list of login tokens, a log report, and a list of extended accounts, under
 * JCE tags 0 to 7. ReadFrom requires only the two ids. Every later tag is optional and keeps the
 * field's current value when absent. WriteTo and Display go through the same eight fields in tag
 * order.
 */
using System;
using System.Collections.Generic;
using System.Text;
namespace jce
{

    [Serializable]
    public sealed class RequestHead : Wup.Jce.JceStruct
    {
        public RequestHead()
        {
        }

        // requestId
        private int _requestId;
        /// <summary>
        /// requestId and cmdId are the only required tags, so they are the minimum a serialized
        /// head must carry.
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

        // qua
        private QUA _qua;
        /// <summary>
        /// The nested struct and list fields all start as null and remain null after reading input
        /// that lacks their tags.
        /// </summary>
        public QUA qua
        {
            get { return _qua; }
            set { _qua = value; }
        }

        // appId
        private string _appId = string.Empty;
        public string appId
        {
            get { return _appId; }
            set { _appId = value; }
        }

        // guid
        private string _guid = string.Empty;
        public string guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        // token list
        private List<LoginToken> _token;
        public List<LoginToken> token
        {
            get { return _token; }
            set { _token = value; }
        }

        // log report
        private LogReport _logReport;
        public LogReport logReport
        {
            get { return _logReport; }
            set { _logReport = value; }
        }

        /// <summary>
        /// 拓展账号字段
        /// </summary>
        private List<ExtentAccount> _extentAccountList;
        public List<ExtentAccount> extentAccountList
        {
            get { return _extentAccountList; }
            set { _extentAccountList = value; }
        }

        public override void WriteTo(Wup.Jce.JceOutputStream _os)
        {
            _os.Write(this.requestId, 0);
            _os.Write(this.cmdId, 1);
            _os.Write(this.qua, 2);
            _os.Write(this.appId, 3, false);
            _os.Write(this.guid, 4, false);
            // Tags 5 to 7 hold the token list, the log report and the account list. These numbers
            // must match the ones in ReadFrom for a round trip.
            _os.Write(this.token, 5);
            _os.Write(this.logReport, 6);
            _os.Write(this.extentAccountList, 7);
        }

        /// <summary>
        /// Casts restore the declared types of the struct and list values, which the stream returns
        /// as object. If the stream returned any other type, the cast would throw
        /// InvalidCastException.
        /// </summary>
        public override void ReadFrom(Wup.Jce.JceInputStream _is)
        {
            this.requestId = _is.Read(this.requestId, 0, true);
            this.cmdId = _is.Read(this.cmdId, 1, true);
            this.qua = (jce.QUA) _is.Read(this.qua, 2, false);
            this.appId = _is.Read(this.appId, 3, false);
            this.guid = _is.Read(this.guid, 4, false);
            this.token = (List<LoginToken>) _is.Read(this.token, 5, false);
            this.logReport = (LogReport) _is.Read(this.logReport, 6, false);
            this.extentAccountList = ( List<ExtentAccount> )_is.Read( this.extentAccountList , 7 , false );
        }

        public override void Display(StringBuilder _os, int _level)
        {
            Wup.Jce.JceDisplayer _ds = new Wup.Jce.JceDisplayer(_os, _level);
            _ds.Display(requestId, "requestId");
            _ds.Display(cmdId, "cmdId");
            _ds.Display(qua, "qua");
            _ds.Display(appId, "appId");
            _ds.Display(guid, "guid");
            _ds.Display(token, "token");
            _ds.Display(logReport, "logReport");
            _ds.Display(extentAccountList, "extentAccountList");
        }

    }

}
