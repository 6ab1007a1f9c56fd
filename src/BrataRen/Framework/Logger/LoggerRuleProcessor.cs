/*
 * Turns a text rule of the form name=value into the log levels it switches for one given category.
 * The value is 0, false, 1 or true. The name is "*." plus levels for all categories, a prefix plus
 * "*." and levels for categories under that prefix, or the full category name plus "." and levels.
 * Levels are lowercase names joined by "|". In the wildcard forms an empty level part means all
 * seven levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace BrataRen.Framework.Logger
{
    public static class LoggerRuleProcessor
    {
        /// <summary>
        /// These are the lowercase names matched against rule text, so a capitalised level such as
        /// "Debug" matches none.
        /// </summary>
        static readonly Dictionary<LogLevel, string> logLevelStringMap = new Dictionary<LogLevel, string>()
        {
            { LogLevel.Verbose, LogLevel.Verbose.ToString().ToLower() },
            { LogLevel.Debug, LogLevel.Debug.ToString().ToLower() },
            { LogLevel.Info, LogLevel.Info.ToString().ToLower() },
            { LogLevel.Warning, LogLevel.Warning.ToString().ToLower() },
            { LogLevel.Critical, LogLevel.Critical.ToString().ToLower() },
            { LogLevel.Fatal, LogLevel.Fatal.ToString().ToLower() },
            { LogLevel.Custom, LogLevel.Custom.ToString().ToLower() }
        };

        public static Dictionary<LogLevel, bool> GetAffectedLogLevelsByRule(string i_rule, string i_category)
        {
            i_rule = i_rule.Trim();

            var logLevels = new Dictionary<LogLevel, bool>();
            var rulePattern = @"^([^=]+)=(0|false|1|true)$";

            var match = Regex.Match(i_rule, rulePattern);

            if (!match.Success)
            {
                // Anything not matching the pattern throws, including "True" or a rule with no
                // "=". Category.SetFilterRule does not catch it.
                throw new Exception("Invalid Rule. For example: category.subcategory=true");
            }

            i_rule = match.Groups[1].Value;
            var rValue = match.Groups[2].Value;
            var isEnabled = (rValue == "0" || rValue == "false" ? false : true);

            string targetedLogLevelString = null;

            bool isLogLevelOptional = false;
            var indexOfWildCard = i_rule.IndexOf("*.");

            // Rule is wilcard type
            if (indexOfWildCard > 0)
            {
                // Example: rule "game.*.debug" gives the prefix "game.". Category "game.ui" is
                // longer and starts with it, so the level part becomes "*.debug". A category
                // exactly equal to the prefix is not matched.
                var ruleTargetCategory = i_rule.Substring(0, indexOfWildCard);
                if (ruleTargetCategory.Length < i_category.Length && i_category.Substring(0, ruleTargetCategory.Length) == ruleTargetCategory)
                {
                    targetedLogLevelString = i_rule.Substring(indexOfWildCard);
                }
            }
            else if (indexOfWildCard == 0)
            {
                targetedLogLevelString = i_rule;
            }
            else
            {
                // Exact form: "game.ui.debug|info" for category "game.ui" leaves ".debug|info".
                // The level part is required here, so "game.ui.=1" throws below.
                if (i_rule.Length > i_category.Length &&
                    i_rule.Substring(0, i_category.Length + 1) == i_category + ".")
                {
                    targetedLogLevelString = i_rule.Substring(i_category.Length);
                    isLogLevelOptional = true;
                }
            }

            if (!string.IsNullOrEmpty(targetedLogLevelString))
            {
                // Strips the leading "*." or "." that each branch leaves, giving bare level names
                // or an empty string.
                targetedLogLevelString = targetedLogLevelString.TrimStart('*', '.');
                if (string.IsNullOrEmpty(targetedLogLevelString))
                {
                    if (isLogLevelOptional)
                    {
                        throw new Exception("Invalid rule for Logger. You should also enter a log level at the end of rule. For Example: logcategory.debug|info|verbose");
                    }

                    logLevels.Add(LogLevel.Verbose, isEnabled);
                    logLevels.Add(LogLevel.Debug, isEnabled);
                    logLevels.Add(LogLevel.Info, isEnabled);
                    logLevels.Add(LogLevel.Warning, isEnabled);
                    logLevels.Add(LogLevel.Critical, isEnabled);
                    logLevels.Add(LogLevel.Fatal, isEnabled);
                    logLevels.Add(LogLevel.Custom, isEnabled);
                }
                else
                {
                    string[] rules = (targetedLogLevelString.IndexOf("|") > -1) ? targetedLogLevelString.Split('|') : new string[] { targetedLogLevelString };

                    int rulesCount = rules.Length;
                    for (int i = 0; i < rulesCount; i++)
                    {
                        if (logLevelStringMap.Values.Contains(rules[i]))
                        {
                            // Names that are not levels are skipped. A name given twice makes Add
                            // throw on the duplicate key.
                            logLevels.Add(logLevelStringMap.FirstOrDefault(x => x.Value == rules[i]).Key, isEnabled);
                        }
                    }
                }
            }

            return logLevels;
        }
    }
}
