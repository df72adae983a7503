namespace LitJson.CalreTo
{
    public class QuestMapContainer
    {
        public DbResAreaCountry country;
        public QuestAreaContainer[] area;

        public QuestMapContainer() { }

        public string ToJson()
        {
            return this.ToJson();
        }
    }
}
