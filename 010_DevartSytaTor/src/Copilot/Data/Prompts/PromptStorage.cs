/*
 * Builds a fixed set of prompts once, in the constructor, from resource strings and '#'-delimited
 * placeholders, keys them by the public name constants, and looks them up by name.
 * SelectionParameter and ErrorParameter are the parameter keys that those placeholders expect.
 */
using System.Collections.Generic;
using static Devart.SytaTor.CopilotSR;

namespace Devart.SytaTor.Copilot.Data.Prompts {
    public class PromptStorage {
        public const string SendToNewChat = "SendToNewChat";
        public const string Explain = "Explain";
        public const string Optimize = "Optimize";
        public const string Fix = "Fix";
        public const string ExplainSelection = "ExplainSelection";
        public const string OptimizeSelection = "OptimizeSelection";
        public const string FixSelection = "FixSelection";
        public const string ExplainStatementError = "ExplainStatementError";
        public const string ExplainError = "ExplainError";
        public const string SelectionParameter = "SELECTION";
        public const string ErrorParameter = "ERROR";

        private readonly IDictionary<string, Prompt> prompts;

        public PromptStorage(Devart.Shell.IIocContainer container) {
            // Matches SelectionParameter inside the '#' delimiters that Prompt.FormatTemplate
            // uses.
            string selection = "#SELECTION#";
            prompts = new Dictionary<string, Prompt>();
            Register(SendToNewChat, new Prompt(container, SendToNewChat, selection + "\r\n", PromptBehavior.Edit));
            Register(Explain, new Prompt(container, Explain, PromptExplain, PromptBehavior.Send));
            Register(Optimize, new Prompt(container, Optimize, PromptOptimize, PromptBehavior.Send));
            Register(Fix, new Prompt(container, Fix, PromptFix, PromptBehavior.Send));
            string sqlBlock = "\r\n```sql\r\n" + selection + "\r\n```";
            // The Selection variants are stored under their own keys but keep the base prompt's
            // Name, so GetPrompt(ExplainSelection).Name is Explain. Their templates append the
            // selection as a fenced sql block.
            Register(ExplainSelection, new Prompt(container, Explain, PromptExplain + sqlBlock, PromptBehavior.Send));
            Register(OptimizeSelection, new Prompt(container, Optimize, PromptOptimize + sqlBlock, PromptBehavior.Send));
            Register(FixSelection, new Prompt(container, Fix, PromptFix + sqlBlock, PromptBehavior.Send));
            string error = "#ERROR#";
            // string.Format puts the #ERROR# placeholder into the resource text here, and
            // FormatTemplate later replaces it with the ERROR parameter.
            Register(ExplainError, new Prompt(container, ExplainError,
                string.Format(PromptExplainError, error),
                PromptBehavior.Send));
            Register(ExplainStatementError, new Prompt(container, ExplainStatementError,
                string.Format(PromptExplainStatementError, selection) + "\r\n"
                + string.Format(PromptExplainError, error),
                PromptBehavior.Send));
        }

        public Prompt GetPrompt(string name) {
            Prompt prompt;
            // Returns null for an unregistered name.
            return !prompts.TryGetValue(name, out prompt) ? null : prompt;
        }

        /// <summary>
        /// The indexer replaces an earlier prompt with the same name instead of throwing.
        /// </summary>
        private void Register(string name, Prompt prompt) { prompts[name] = prompt; }
    }
}
