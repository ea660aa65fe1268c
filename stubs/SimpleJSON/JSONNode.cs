// Stand-in for SimpleJSON's JSONNode, the type of ZaldaTraResponseModel.RstMsg; the game
// reads none of its members.
namespace SimpleJSON
{
    public class JSONNode
    {
    }
}
