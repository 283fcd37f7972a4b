/*
 * Carries a reporting event: an event id string under JCE tag 0 and a string-to-string parameter
 * map under tag 1. Both tags are optional on read, so on a new instance, empty input leaves
 * eventID as string.Empty and param as null.
 */
using System;
using System.Collections.Generic;
using System.Text;
namespace jce {

    [Serializable]
    public sealed class ReportEvent : Wup.Jce.JceStruct {
        public ReportEvent() {
        }

        /// <summary>
        /// 事件ID
        /// </summary>
        private string _eventID = string.Empty;
        public string eventID {
            get { return _eventID; }
            set { _eventID = value; }
        }

        /// <summary>
        /// 参数字段
        /// </summary>
        private Dictionary<string,string> _param;
        /// <summary>
        /// Unlike eventID, this starts as null. The cast in ReadFrom restores the map type from the
        /// object the stream returns.
        /// </summary>
        public Dictionary<string,string> param {
            get { return _param; }
            set { _param = value; }
        }

        public override void WriteTo(Wup.Jce.JceOutputStream _os) {
            _os.Write(this.eventID, 0, false);
            _os.Write(this.param, 1);
        }

        public override void ReadFrom(Wup.Jce.JceInputStream _is) {
            this.eventID = _is.Read(this.eventID, 0, false);
            this.param = (Dictionary<string,string>) _is.Read(this.param, 1, false);
        }

        public override void Display(StringBuilder _os, int _level) {
            Wup.Jce.JceDisplayer _ds = new Wup.Jce.JceDisplayer(_os, _level);
            _ds.Display(eventID, "eventID");
            _ds.Display(param, "param");
        }
    }
}
