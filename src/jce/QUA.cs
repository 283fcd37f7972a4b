/*
 * Describes the calling client: a version name and code, the screen size, a platform number, a
 * platform version string and a marker number, under JCE tags 0 to 6. ReadFrom requires only the
 * two version strings. The five later tags are optional and keep their current values when absent.
 * WriteTo and Display follow the same tag order, and Display labels each value with its field
 * name.
 */
using System;
using System.Text;
namespace jce
{
    [Serializable]
    public sealed class QUA : Wup.Jce.JceStruct
    {
        public QUA()
        {
        }

        // versionName
        private string _versionName = string.Empty;
        public string versionName
        {
            get { return _versionName; }
            set { _versionName = value; }
        }

        // versionCode
        private string _versionCode = string.Empty;
        /// <summary>
        /// Held as text rather than as a number, so its value is whatever string is set, with no
        /// numeric check.
        /// </summary>
        public string versionCode
        {
            get { return _versionCode; }
            set { _versionCode = value; }
        }

        // screenWidth
        private int _screenWidth;
        /// <summary>
        /// The screen size fields start at 0, and a new QUA keeps these values after ReadFrom when
        /// tags 2 and 3 are missing.
        /// </summary>
        public int screenWidth
        {
            get { return _screenWidth; }
            set { _screenWidth = value; }
        }

        // screenHeight
        private int _screenHeight;
        public int screenHeight
        {
            get { return _screenHeight; }
            set { _screenHeight = value; }
        }

        // platform
        private int _platform;
        /// <summary>
        /// platform and markerId are plain ints that start at 0, and this code gives particular
        /// values no meaning.
        /// </summary>
        public int platform
        {
            get { return _platform; }
            set { _platform = value; }
        }

        // platformVersion
        private string _platformVersion = string.Empty;
        public string platformVersion
        {
            get { return _platformVersion; }
            set { _platformVersion = value; }
        }

        // markerId
        private int _markerId;
        public int markerId
        {
            get { return _markerId; }
            set { _markerId = value; }
        }

        public override void WriteTo(Wup.Jce.JceOutputStream _os)
        {
            _os.Write(this.versionName, 0, false);
            _os.Write(this.versionCode, 1, false);
            _os.Write(this.screenWidth, 2);
            _os.Write(this.screenHeight, 3);
            _os.Write(this.platform, 4);
            _os.Write(this.platformVersion, 5, false);
            _os.Write(this.markerId, 6);
        }

        /// <summary>
        /// Reading into an instance that already holds values keeps those values for each optional
        /// tag missing from the input. For example, a screenWidth set to 720 stays 720 when tag 2
        /// is not there.
        /// </summary>
        public override void ReadFrom(Wup.Jce.JceInputStream _is)
        {
            this.versionName = _is.Read(this.versionName, 0, true);
            this.versionCode = _is.Read(this.versionCode, 1, true);
            this.screenWidth = _is.Read(this.screenWidth, 2, false);
            this.screenHeight = _is.Read(this.screenHeight, 3, false);
            this.platform = _is.Read(this.platform, 4, false);
            this.platformVersion = _is.Read(this.platformVersion, 5, false);
            this.markerId = _is.Read(this.markerId, 6, false);
        }

        public override void Display(StringBuilder _os, int _level)
        {
            Wup.Jce.JceDisplayer _ds = new Wup.Jce.JceDisplayer(_os, _level);
            _ds.Display(versionName, "versionName");
            _ds.Display(versionCode, "versionCode");
            _ds.Display(screenWidth, "screenWidth");
            _ds.Display(screenHeight, "screenHeight");
            _ds.Display(platform, "platform");
            _ds.Display(platformVersion, "platformVersion");
            _ds.Display(markerId, "markerId");
        }

    }

}
