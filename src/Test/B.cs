/*
 * Carries an integer and a float to and from the JCE tagged format: WriteTo puts them under tags 1
 * and 2, ReadFrom takes them back from the same tags, and Display prints each one by name.
 */
using System;
using System.Text;

namespace Test {
    [Serializable]
    public sealed class B : Wup.Jce.JceStruct {
        public B() : base() {
        }
        // a
        private int _a;
        public int a {
            get { return _a; }
            set { _a = value; }
        }

        // f
        private float _f;
        public float f {
            get { return _f; }
            set { _f = value; }
        }


        /// <summary>
        /// Tag numbers, not call order, identify each field, so ReadFrom must use the same numbers
        /// as this method.
        /// </summary>
        public override void WriteTo(Wup.Jce.JceOutputStream _os) {
                _os.Write(this.a, 1);
                _os.Write(this.f, 2);
        }

        public override void ReadFrom(Wup.Jce.JceInputStream _is) {
                this.a = _is.Read(this.a, 1, true);
                this.f = _is.Read(this.f, 2, true);
        }

        public override void Display(StringBuilder _os, int _level) {
            Wup.Jce.JceDisplayer _ds = new Wup.Jce.JceDisplayer(_os, _level);
                _ds.Display(a, "a");
                _ds.Display(f, "f");
        }

    }

} // Test
