/*
 * Story event title with its chapters, serialized to JSON via JsonMapper.
 */
namespace LitJson.CalreTo
{
  public class StoryContainer
  {
    public string event_title;
    public ChapterContainer[] chapter;
        public string ToJson()
{
    return JsonMapper.ToJson(this);
}
    }
}
