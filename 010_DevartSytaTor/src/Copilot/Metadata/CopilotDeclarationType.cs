/*
 * Two declaration-type bit sets for Copilot use, each setting one distinct bit in the fourth word.
 */
using Devart.SytaTor.DeclarationRepository;
using Devart.Shell.Common;

namespace Devart.SytaTor.Copilot.Metadata
{
  public class CopilotDeclarationType
  {
    public static BitSet Ddl = new BitSet(new ulong[] { 0UL, 0UL, 0UL, 1UL << 52 });
    public static BitSet AllObjectsNames = new BitSet(new ulong[] { 0UL, 0UL, 0UL, 1UL << 53 });
  }
}
