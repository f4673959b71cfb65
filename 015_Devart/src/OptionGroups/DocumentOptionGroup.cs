/*
 * An option group for document settings that adds no members of its own.
 */
namespace OptionGroups
{
  using Devart.Shell;

  internal class DocumentOptionGroup : OptionGroup
  {
  }
}
