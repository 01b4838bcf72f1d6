/*
 * Represents a presentation command as a name plus an ordered list of string parameters,
 * convertible to and from a text form such as "Name(a,b)". The text is not kept as the source of
 * truth. The Command setter hands it to a private PresentationCommandTextSink, which parses it
 * into Name and Params. The getter asks the sink to rebuild the text from whatever Name and Params
 * currently hold. The sink must be bound to this object before Command is first set.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace Valbetro.Model {
    public sealed class PresentationCommand {
        /// <summary>
        /// Lookups here ignore case through CaseInsensitiveComparer.Default, which follows the
        /// current culture, while the inherited Contains and IndexOf compare exactly.
        /// </summary>
        public sealed class ParamCollection: StringCollection {
            public ParamCollection() { }

            public bool ContainsParam(String param) {
                CaseInsensitiveComparer comparer = CaseInsensitiveComparer.Default;
                foreach(string p in this) {
                    if (comparer.Compare(p, param) == 0) {
                        return true;
                    }
                }
                return false;
            }

            public int IndexOfParam(String param) {
                return this.IndexOfParam(param, 0);
            }

            /// <summary>
            /// A negative start throws. A start at or beyond Count returns -1 without searching.
            /// </summary>
            public int IndexOfParam(String param, int startPos) {
                if (startPos < 0) {
                    throw new System.IndexOutOfRangeException("Starting index to search in parameters collection is out of range.");
                }

                CaseInsensitiveComparer comparer = CaseInsensitiveComparer.Default;
                for(int i=startPos; i < this.Count; i++) {
                    string param_i = this[i];
                    if ( comparer.Compare(param, param_i) == 0 ) {
                        return i;
                    }
                }
                return -1;
            }
        }

        private ParamCollection _params = new ParamCollection();
        private PresentationCommandTextSink _textSink = new PresentationCommandTextSink();

        public ParamCollection Params { get { return _params; } }

        /// <summary>
        /// Each read rebuilds the text, so direct edits to Params or Name are reflected. Each write
        /// trims the text and then replaces Name and every parameter.
        /// </summary>
        public String Command {
            get {
                _textSink.SaveCommand();
                return _textSink.Text;
            }
            set {
                _textSink.Text = value;
                _textSink.RestoreCommand();
            }
        }

        private String _description;
        public String Description {
            get { return _description; }
            set { _description = value; }
        }
        
        private String _name;
        public String Name {
            get { return _name; }
            set { _name = value; }
        }

        public PresentationCommand(String command_, String description_) {
            // Binding has to come first because RestoreCommand, run by the Command setter, writes
            // into the bound command.
            _textSink.Bind = this;
            this.Command = command_;
            this.Description = description_;
        }

        public PresentationCommand(String command_)
            : this(command_, "") {
        }
        /// <summary>
        /// The copy is made by rebuilding the source's text and parsing it again, so the new
        /// command gets its own parameter list. Its Name is whatever the parse yields.
        /// </summary>
        public PresentationCommand(PresentationCommand that): this(that.Command, that.Description) {
        }
    }
}
