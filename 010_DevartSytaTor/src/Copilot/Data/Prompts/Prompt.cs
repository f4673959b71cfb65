/*
 * Holds a named prompt template with its behavior and fills the template through the container's
 * IStringTemplate service.
 */
using System;
using System.Collections.Generic;
using Devart.Shell;
using Devart.SytaTor.StringTemplate;

namespace Devart.SytaTor.Copilot.Data.Prompts {
    public class Prompt {
        private readonly IIocContainer container;
        private readonly string name;
        private readonly string template;
        private readonly PromptBehavior behavior;

        public Prompt(IIocContainer container, string name, string template, PromptBehavior behavior) {
            this.container = Devart.ComponentModel.Argument.VerifyNotNull<IIocContainer>(container, "container");
            this.name = name;
            this.template = template;
            this.behavior = behavior;
        }

        public string Name { get { return name; } }

        public string Template { get { return template; } }

        public PromptBehavior Behavior { get { return behavior; } }

        /// <summary>
        /// Resolves IStringTemplate anew on each call and uses '#' as both the opening and the
        /// closing delimiter, so a parameter keyed SELECTION replaces #SELECTION# in the template.
        /// </summary>
        public string FormatTemplate(IEnumerable<KeyValuePair<string, object>> parameters) {
            return
            IocContainerExtentions.Resolve<IStringTemplate>(container, Array.Empty<object>()).Format(Template, parameters, '#', '#');
        }
    }
}
