/*
 * A StringWriter whose Encoding property reports the encoding given to its constructor instead of
 * the base class's UTF-16.
 */
using System.Text;
using System.IO;

namespace Bravatia.Modules.Unoslider.Components
{
    public class StringWriterWithEncoding : StringWriter
    {
        private Encoding m_encoding;

        public StringWriterWithEncoding(StringBuilder sb, Encoding encoding)
            : base(sb)
        {
            m_encoding = encoding;
        }

        public override Encoding Encoding
        {
            get { return m_encoding; }
        }
    }
}
