/*
 * A StreamWriter that prefixes each written string with a local-time stamp and a space and ends it
 * with a newline, so each Write or WriteLine call with a string becomes its own line.
 */
using System;
using System.IO;
using System.Text;

namespace AlneLia
{
    public class DebugConsole : StreamWriter
    {
        public DebugConsole(string path) : base(path) { }
        public DebugConsole(Stream stream, Encoding encoding) : base(stream, encoding) { }
        public override void Write(string value)
        {
            // ToString("u") gives yyyy-MM-dd HH:mm:ssZ. Stripping ':', ' ', '-' and 'Z' leaves 14
            // digits, yyyyMMddHHmmss, and Remove(0, 4) drops the year, so the prefix is
            // MMddHHmmss.
            base.Write(DateTime.Now.ToString("u").Replace(":","").Replace(" ","").Replace("-","").Replace("Z","").Remove(0, 4) 
                                           + " " + value + Environment.NewLine);
        }

        /// <summary>
        /// Produces exactly the same output as Write(string). Only the string overloads are
        /// overridden here; other Write overloads go to StreamWriter unchanged.
        /// </summary>
        public override void WriteLine(string value)
        {
            base.Write(DateTime.Now.ToString("u").Replace(":", "").Replace(" ", "").Replace("-", "").Replace("Z", "").Remove(0, 4) 
                                           + " " + value + Environment.NewLine);
        }
    }
}
