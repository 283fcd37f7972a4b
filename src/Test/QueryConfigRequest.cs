/*
 * Describes a configuration query, with a model string, a width and height, and two more strings,
 * and converts it to and from JCE fields tagged 0 to 4. WriteTo and ReadFrom use the same tag for
 * each field, so a value written under tag 3 comes back into net_type. Display prints the five
 * fields in tag order as readable text.
 */
using System;
using System.Text;
namespace Test
{
    [Serializable]
    public sealed class QueryConfigRequest : Wup.Jce.JceStruct
    {
        public QueryConfigRequest()
        {
        }

        // model 
        private string _model = string.Empty;
        public string model
        {
            get { return _model; }
            set { _model = value; }
        }

        // width
        private int _width;
        public int width
        {
            get { return _width; }
            set { _width = value; }
        }

        // height
        private int _height;
        public int height
        {
            get { return _height; }
            set { _height = value; }
        }

        // 网络类型
        private string _net_type = string.Empty;
        public string net_type
        {
            get { return _net_type; }
            set { _net_type = value; }
        }

        // os版本
        private string _os_ver = string.Empty;
        public string os_ver
        {
            get { return _os_ver; }
            set { _os_ver = value; }
        }

        public override void WriteTo(Wup.Jce.JceOutputStream _os)
        {
            _os.Write(this.model, 0, false);
            _os.Write(this.width, 1);
            _os.Write(this.height, 2);
            _os.Write(this.net_type, 3, false);
            _os.Write(this.os_ver, 4, false);
        }

        /// <summary>
        /// The third argument marks a tag as required. Tags 0 through 3 must be present in the
        /// input. When tag 4 is missing, os_ver keeps its current value, which on a new instance is
        /// string.Empty.
        /// </summary>
        public override void ReadFrom(Wup.Jce.JceInputStream _is)
        {
            this.model = _is.Read(this.model, 0, true);
            this.width = _is.Read(this.width, 1, true);
            this.height = _is.Read(this.height, 2, true);
            this.net_type = _is.Read(this.net_type, 3, true);
            this.os_ver = _is.Read(this.os_ver, 4, false);
        }

        public override void Display(StringBuilder _os, int _level)
        {
            Wup.Jce.JceDisplayer _ds = new Wup.Jce.JceDisplayer(_os, _level);
            _ds.Display(model, "model");
            _ds.Display(width, "width");
            _ds.Display(height, "height");
            _ds.Display(net_type, "net_type");
            _ds.Display(os_ver, "os_ver");
        }

    }

}
