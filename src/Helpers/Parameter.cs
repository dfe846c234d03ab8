/*
 * Holds a group name and string attributes keyed by id, and keeps only the first value added for
 * each id.
 */
using System.Collections.Generic;

namespace MelteRel.ApplicationBase.Common.Helpers
{
    class Parameter
    {
        readonly Dictionary<string, string> attributes = new Dictionary<string, string>();
        internal Dictionary<string, string> Attributes
        {
            get { return attributes; }
        }

        internal string Group { get; set; }

        /// <summary>
        /// A repeated id is ignored rather than overwritten, so adding the same id twice never
        /// throws.
        /// </summary>
        public void AddRow(string id, string value)
        {
            if (!attributes.ContainsKey(id))
            {
                attributes.Add(id, value);
            }
        }
    }
}
