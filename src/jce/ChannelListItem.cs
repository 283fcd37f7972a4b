/*
 * Describes one channel in a channel list with a title, an id, an icon URL, a nested Action, a
 * header flag and a position, stored under JCE tags 0 to 5. ReadFrom requires tags 0 to 4 and
 * treats only pos as optional, so input that lacks any earlier tag fails to read. Display prints
 * all six fields by name in tag order.
 */
using System;
using System.Text;
namespace jce
{
    /// <summary>
    /// / 频道页 频道信息item
    ///</summary>
    [Serializable]
    public sealed class ChannelListItem : Wup.Jce.JceStruct
    {
        public ChannelListItem()
        {
        }

        // 频道名
        private string _title = string.Empty;
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        // 频道Id
        private string _id = string.Empty;
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }

        // 频道图标
        private string _OBSOLETE_iconUrl = string.Empty;
        public string OBSOLETE_iconUrl
        {
            get { return _OBSOLETE_iconUrl; }
            set { _OBSOLETE_iconUrl = value; }
        }

        // 方法回调
        private Action _OBSOLETE_action;
        public Action OBSOLETE_action
        {
            get { return _OBSOLETE_action; }
            set { _OBSOLETE_action = value; }
        }

        // 是否头部icon
        private bool _isHead = true;
        /// <summary>
        /// Defaults to true, so a new item counts as a header entry until it is set otherwise or
        /// read from input.
        /// </summary>
        public bool isHead
        {
            get { return _isHead; }
            set { _isHead = value; }
        }

        /// <summary>
        /// 拖拽位置，从1开始
        /// </summary>
        private int _pos;
        /// <summary>
        /// Starts at 0, which is below the first position, and stays 0 when ReadFrom finds no tag
        /// 5.
        /// </summary>
        public int pos
        {
            get { return _pos; }
            set { _pos = value; }
        }

        public override void WriteTo(Wup.Jce.JceOutputStream _os)
        {
            _os.Write(this.title, 0, false);
            _os.Write(this.id, 1, false);
            _os.Write(this.OBSOLETE_iconUrl, 2, false);
            _os.Write(this.OBSOLETE_action, 3);
            _os.Write(this.isHead, 4);
            _os.Write(this.pos, 5);
        }

        public override void ReadFrom(Wup.Jce.JceInputStream _is)
        {
            this.title = _is.Read(this.title, 0, true);
            this.id = _is.Read(this.id, 1, true);
            this.OBSOLETE_iconUrl = _is.Read(this.OBSOLETE_iconUrl, 2, true);
            // The nested Action is a required tag here, while tag 5 of the Action itself is
            // optional. The cast restores its type from the object the stream returns.
            this.OBSOLETE_action = ( Action )_is.Read( this.OBSOLETE_action , 3 , true );
            this.isHead = _is.Read(this.isHead, 4, true);
            this.pos = _is.Read(this.pos, 5, false);
        }

        public override void Display(StringBuilder _os, int _level)
        {
            Wup.Jce.JceDisplayer _ds = new Wup.Jce.JceDisplayer(_os, _level);
            _ds.Display(title, "title");
            _ds.Display(id, "id");
            _ds.Display(OBSOLETE_iconUrl, "OBSOLETE_iconUrl");
            _ds.Display(OBSOLETE_action, "OBSOLETE_action");
            _ds.Display(isHead, "isHead");
            _ds.Display(pos, "pos");
        }

    }

}
