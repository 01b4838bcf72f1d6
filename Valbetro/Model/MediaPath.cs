/*
 * Holds one media location record: a number, a name, a device kind (CD or HD), a volume and a
 * relative path. It can only be built through the internal constructor. Each field has a matching
 * _orig field that receives the same starting value. The persistence members return null for every
 * command set and for Children, and report the record as never new, removed or changed, so a
 * persistence pass that visits it gets no work from it.
 */
using System;
using System.Data;
using System.IO;

using Util.Data;
using Util.IO;

namespace Valbetro.Model {
    public sealed class MediaPath: IPersistentNode {
        public enum DeviceType {
            CD,
            HD
        }
        
        public int Number { get { return _number; } set { _number = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public DeviceType Device { get { return _device; } set { _device = value; } }
        public string Volume { get { return _volume; } set { _volume = value; } }
        /// <summary>
        /// One leading backslash is dropped on write, and again on each read, with the result
        /// written back. Example: setting "\\media\a.avi" stores "\media\a.avi", and the first read
        /// returns and stores "media\a.avi". A null path throws on read because StartsWith is
        /// called on it.
        /// </summary>
        public string Path {
            get {
                if (_path.StartsWith("\\")) {
                    _path = _path.Substring(1);
                }
                return _path;
            }
            set {
                _path = value;
                if (_path.StartsWith("\\")) {
                    _path = _path.Substring(1);
                }
            }
        }

        /// <summary>
        /// The current value and its _orig copy come from the same argument. The path is kept here
        /// as given, so a leading backslash survives until the getter strips it.
        /// </summary>
        internal MediaPath(int number, string name, DeviceType device, string volume, string path) {
            _number = _number_orig = number;
            _name = _name_orig = name;
            _device = _device_orig = device;
            _volume = _volume_orig = volume;
            _path = _path_orig = path;
        }

        #region IPersistentNode Members

        /// <summary>
        /// This and the other command methods return null rather than an empty array, so a caller
        /// iterating the result has to test for null first.
        /// </summary>
        public IDbCommand[] Insert() {
            return null;
        }

        public void Repack() {
        }

        public IDbCommand[] Update() {
            return null;
        }

        public IDbCommand[] Delete() {
            return null;
        }

        public IPersistentNode[] Children {
            get { return null; }
        }

        public bool IsNew {
            get { return false; }
        }

        public bool IsRemoved {
            get { return false; }
        }

        public bool IsChanged {
            get { return false; }
        }

        #endregion

        #region Private Fields
        
        private int _number;
        private int _number_orig;
        private string _name;
        private string _name_orig;
        private DeviceType _device;
        private DeviceType _device_orig;
        private string _volume;
        private string _volume_orig;
        private string _path;
        private string _path_orig;

        #endregion
    }
}
