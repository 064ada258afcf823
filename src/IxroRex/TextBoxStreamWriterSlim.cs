/*
 * TextWriter that shows whatever is written through it in a TextBox by appending each character.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace IxroRex
{
    public class TextBoxStreamWriterSlim : TextWriter
    {
        private TextBox _output;

        public TextBoxStreamWriterSlim(TextBox output)
        {
            _output = output;
        }

        /// <summary>
        /// The TextWriter base routes its string and array Write overloads down to this
        /// per-character method.
        /// </summary>
        public override void Write(char value)
        {
            base.Write(value);

            _output.AppendText(value.ToString());
        }

        public override Encoding Encoding => Encoding.UTF8;
    }
}
