/*
 * Wraps an incoming reply as a ResponseHead struct under JCE tag 0 and a byte array body under tag
 * 1, the same layout as RequestCommand. ReadFrom requires the head but not the body, which stays
 * null on a new instance when tag 1 is absent.
 */
using System;
using System.Text;
namespace jce
{
    [Serializable]
    public sealed class ResponseCommand : Wup.Jce.JceStruct
    {
        public ResponseCommand()
        {
        }

        // head
        private ResponseHead _head;
        public ResponseHead head
        {
            get { return _head; }
            set { _head = value; }
        }

        // body
        private byte[] _body;
        /// <summary>
        /// The body is kept as raw bytes and is never parsed by this struct.
        /// </summary>
        public byte[] body
        {
            get { return _body; }
            set { _body = value; }
        }

        public override void WriteTo(Wup.Jce.JceOutputStream _os)
        {
            _os.Write(this.head, 0);
            _os.Write(this.body, 1);
        }

        public override void ReadFrom(Wup.Jce.JceInputStream _is)
        {
            this.head = (jce.ResponseHead) _is.Read(this.head, 0, true);
            this.body = _is.Read(this.body, 1, false);
        }

        public override void Display(StringBuilder _os, int _level)
        {
            Wup.Jce.JceDisplayer _ds = new Wup.Jce.JceDisplayer(_os, _level);
            _ds.Display(head, "head");
            _ds.Display(body, "body");
        }

    }

}
