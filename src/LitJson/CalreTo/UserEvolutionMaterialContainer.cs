/*
 * Pairs an evolution material with a user evolution material result, which ToJson serializes
 * together into one JSON string.
 */
namespace LitJson.CalreTo
{
    public class UserEvolutionMaterialContainer
    {
        public DbResEvolutionMaterial material;
        public DbResUserEvolutionMaterial user_material;
        public string ToJson() {
              return JsonMapper.ToJson(this);
            }
    }
}
