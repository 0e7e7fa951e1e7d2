/*
 * Declares an empty internal class with no members.
 */
namespace ixvatro.torvenex.domain.model.param
{
    class MsgParam
    {
    }
}
