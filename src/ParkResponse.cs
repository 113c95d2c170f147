/*
 * ParkResponse carries the park query reply with an untyped Data. ParkResponseData maps lane and
 * card ids to names, and both dictionaries start empty rather than null.
 */
using System.Collections.Generic;

namespace ParkConfig
{
    /// <summary>
    /// 查询场库
    /// </summary>
    public class ParkResponse
    {
        public bool Status { get; set; } = false;

        public string Message { get; set; } = "";

        public dynamic Data { get; set; }
    }

    public class ParkResponseData
    {
        public Dictionary<int, string> Ways { get; set; } = new Dictionary<int, string>();

        public Dictionary<int, string> Cards { get; set; } = new Dictionary<int, string>();
    }
}
