using System.Collections.Generic;

namespace IxroRex
{
    /// <summary>
    /// One FinalBatch*.bat of the simulator: its file name and the "-Name value" pairs of its
    /// command line, keyed by the name with its dash (e.g. "-Configuration_Language").
    /// </summary>
    public class FinalBatch
    {
        public string FileName { get; set; }

        public Dictionary<string, string> ParameterValues { get; set; } = new Dictionary<string, string>();
    }
}
