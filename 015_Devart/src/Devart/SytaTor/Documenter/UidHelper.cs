/*
 * Builds a dotted-path uid from a model and its chain of owners, and splits such a uid back into
 * type and name pairs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Devart.SytaTor.Documenter
{
    public class UidHelper
    {
        public static string CreateUid(IDocModel model)
        {
            List<IDocModel> parents = new List<IDocModel>();
            for (var parent = model; parent.Owner != null; parent = parent.Owner)
            {
                // Inserting each owner at the front puts the outermost owner first.
                parents.Insert(0, parent.Owner);
            }
            parents.Add(model);
            StringBuilder result = new StringBuilder(10);
            foreach (var parent in parents)
            {
                // A model of type C named c, owned by B named b, owned by A named a, gives
                // "A[a].B[b].C[c]." before the trailing dot is removed.
                result.AppendFormat("{0}[{1}].", parent.ObjectType, parent.Name);
            }
            result.Remove(result.Length - 1, 1);
            return result.ToString();
        }

        public static List<Tuple<string, string>> ParseUid(string uid)
        {
            // The type part cannot contain '.' or '[', and the name part cannot contain '[', so
            // names with '[' do not parse back unchanged.
            Regex regex = new Regex(@"(?<name>[^\[.]*)\[(?<value>[^\[]*)\]");
            var match = regex.Match(uid);
            List<Tuple<string, string>> result = new List<Tuple<string, string>>(3);
            while (match.Success)
            {
                result.Add(new Tuple<string, string>(match.Groups["name"].Value, match.Groups["value"].Value));
                match = match.NextMatch();
            }

            return result;
        }
    }
}
