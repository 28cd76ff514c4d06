/*
 * Splits trial text, in order, into plain-text segments and $-prefixed variable tokens.
 * TrialContentItem tells whether a segment is a variable and which number it carries.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace WELVAZA
{
    public class TrialContentItem
    {
        public string Content;
        public bool IsVariable
        {
            get
            {
                return !String.IsNullOrEmpty(Content) && Content[0].Equals('$');
            }
        }

        /// <summary>
        /// For a variable this is the first run of digits in the token, so "$item12" gives 12 and
        /// "$" gives -1. Plain text gives -2.
        /// </summary>
        public int Index
        {
            get
            {
                if (IsVariable)
                {
                    int result = -1;
                    if(int.TryParse(Regex.Match(Content, "[\\d]+").Value, out result))
                    {
                        return result;
                    }
                    return -1;
                }
                else
                {
                    return -2;
                }
            }
        }

        public TrialContentItem(string content)
        {
            Content = content;
        }

    }

    public static class TrialContentParser
    {
        public static TrialContentItem[] Parse(string trialContent)
        {
            if (String.IsNullOrEmpty(trialContent))
            {
                // Null or empty input still yields one item, a non-variable with Index -2.
                return new TrialContentItem[] { new TrialContentItem("") };
            }
            else
            {
                // Matches a $ with the name characters that follow it, or a bare $ on its own.
                Regex regex = new Regex("\\$[a-zA-z0-9_]*\\b|\\$");
                MatchCollection matches = regex.Matches(trialContent);
                int earliestOpenPos = 0;
                List<TrialContentItem> results = new List<TrialContentItem>();
                if (matches.Count == 0)
                {
                    results.Add(new TrialContentItem(trialContent));
                }
                for (int i = 0; i < matches.Count; ++i)
                {
                    Match match = matches[i];
                    // Text between the previous match's end and this match becomes its own item.
                    // "Hello $name!" yields "Hello ", "$name" and "!".
                    if (earliestOpenPos < match.Index)
                    {
                        TrialContentItem content = new TrialContentItem(trialContent.Substring(earliestOpenPos, match.Index - earliestOpenPos));
                        results.Add(content);
                        earliestOpenPos = match.Index;
                    }
                    results.Add(new TrialContentItem(match.Value));
                    earliestOpenPos += match.Length;

                    // Text after the final match is added once, and only when some remains.
                    if (i == matches.Count - 1)
                    {
                        if (earliestOpenPos < trialContent.Length)
                        {
                            results.Add(new TrialContentItem(trialContent.Substring(earliestOpenPos)));
                        }
                    }
                }
                return results.ToArray();
            }
        }

    }
}
