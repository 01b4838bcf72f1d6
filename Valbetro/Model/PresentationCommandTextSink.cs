/*
 * Converts between a command's text and its Name and Params. RestoreCommand parses the stored text
 * into the bound PresentationCommand. SaveCommand writes the bound command back as text. Bind must
 * be set before RestoreCommand, which dereferences it. SaveCommand yields an empty string when
 * nothing is bound.
 */
using System;
using System.Text;

namespace Valbetro.Model {
    public sealed class PresentationCommandTextSink: IPresentationCommandSink {
        public PresentationCommandTextSink() { }
        
        public PresentationCommand Bind { get { return _command; } set { _command = value; } }

        /// <summary>
        /// Setting null throws, since Trim is called on the value.
        /// </summary>
        public String Text { get { return _commandText; } set { _commandText = value.Trim(); } }

        /// <summary>
        /// Example: "GotoPage( 3 , x )" gives Name "GotoPage" and Params "3" and "x". The name is
        /// everything before the first "(", so "Play (a)" gives the name "Play " with its space.
        /// Parameters run to the last ")", so inner parentheses stay inside one parameter.
        /// </summary>
        public void RestoreCommand() {
            if (_commandText == null || _commandText.Length==0)
            {
                _command.Name = string.Empty;
                _command.Params.Clear();
                return;
            }

            _command.Params.Clear();

            int openParenIndex = _commandText.IndexOf("(");
            if ( openParenIndex < 0 ) {
                _command.Name = _commandText;
                return;
            }

            _command.Name = _commandText.Substring(0, openParenIndex);

            int closeParenIndex = _commandText.LastIndexOf(")");
            // A text with no ")" gives -1 here and throws.
            if ( closeParenIndex <= 0 ) {
                throw new Exception(String.Format("Invalid presentation command format: right parent is missed. Command:{0}", _commandText));
            }
            
            string paramsText = _commandText.Substring(openParenIndex+1, (closeParenIndex-openParenIndex) - 1);

            // There is no quoting, so a comma always splits. A parameter that contains a comma
            // comes back as two. "Play()" yields one empty parameter.
            string[] paramsArray = paramsText.Split(new char[]{','});
            foreach(string param in paramsArray) {
                _command.Params.Add(param.Trim());
            }
        }

        /// <summary>
        /// Parameters are joined by bare commas with no spaces. A command with no parameters is
        /// written without parentheses, while one empty parameter is written as "Name()".
        /// </summary>
        public void SaveCommand() {
            if (_command == null)
            {
                _commandText = string.Empty;
                return;
            }

            StringBuilder builder = new StringBuilder();
            builder.Append(_command.Name);

            if ( _command.Params.Count > 0) {
                builder.Append("(");
                
                String strParamsDelimiter = ",";
                bool first=true;
                foreach (string param in _command.Params)
                {
                    if (!first)
                        builder.Append(strParamsDelimiter);
                    builder.Append(param);
                    first = false;
                }
                
                builder.Append(")");
            }
            _commandText = builder.ToString();
        }

        private PresentationCommand _command = null;
        private string _commandText = String.Empty;
    } // PresentationCommandTextSink
} // Valbetro.Model
