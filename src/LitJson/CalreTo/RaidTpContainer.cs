/*
 * Holds tp and juel_tp as doubles and three recovery time values as longs, mapped to JSON by field
 * name.
 */
namespace LitJson.CalreTo
{
    public class RaidTpContainer
    {
        public double tp;
        public double juel_tp;
        public long recovery_time_one;
        public long recovery_time;
        public long recovery_time_ut;
        
        public RaidTpContainer() {}

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }
}
