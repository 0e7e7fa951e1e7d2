/*
 * Declares an empty public class in the presentation namespace, with no members or behavior.
 */
namespace ixvatro.torvenex.presentation
{
    public class PresentationModule
    {
    }
}
