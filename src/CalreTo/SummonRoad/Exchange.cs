using System.Web;
using LitJson;

namespace CalreTo.SummonRoad
{
}
