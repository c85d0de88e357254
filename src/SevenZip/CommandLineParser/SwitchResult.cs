/*
 * Carries one switch's parse state: a presence flag cleared on construction, a minus flag,
 * collected strings and an index.
 */
using System.Collections;

namespace SevenZip.CommandLineParser
{
    public class SwitchResult
    {
        public bool ThereIs;
        public bool WithMinus;
        public ArrayList PostStrings = new ArrayList();
        public int PostCharIndex;
        public SwitchResult()
        {
            ThereIs = false;
        }
    }
}
