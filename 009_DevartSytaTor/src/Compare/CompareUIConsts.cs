/*
 * Abstract settings each comparison provider supplies to its command handlers.
 */
using System;

namespace Devart.SytaTor.Compare
{
    public abstract class CompareUIConsts
    {
        public abstract string CommandGroup { get; }
        public abstract string ContextPrefix { get; }
        public abstract string ProviderId { get; }
    }
}
