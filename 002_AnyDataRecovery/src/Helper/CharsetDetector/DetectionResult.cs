/*
 * Holds the encoding details found for callers: Detected is the first entry of Details or null,
 * and ToString joins all entries with "; ".
 */
using System.Collections.Generic;
using System.Linq;

namespace Helper.CharsetDetector
{
    /// <summary>
    /// Detected charsets list
    /// </summary>
    public class DetectionResult
    {
        /// <summary>
        /// The first detected
        /// </summary>
        public DetectionDetail Detected
        {
            get
            {
                // Null Details, left by the parameterless constructor, and an empty list both give
                // null here.
                if (Details != null && Details.Count > 0)
                {
                    return Details[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// All of detected charsets.
        /// </summary>
        public IList<DetectionDetail> Details { get; set; }

        public DetectionResult()
        {
        }

        public DetectionResult(IList<DetectionDetail> details)
        {
            Details = details;
        }

        public DetectionResult(DetectionDetail detectionDetail)
        {
            Details = new List<DetectionDetail>();
            // A null detail leaves an empty list rather than a null one, so ToString returns an
            // empty string in both cases.
            if (detectionDetail != null)
            {
                Details.Add(detectionDetail);
            }
        }

        public override string ToString()
        {
            if (Details == null)
            {
                return string.Empty;
            }
            return string.Join("; ", Details.Select(detail => detail.ToString()));
        }
    }
}
