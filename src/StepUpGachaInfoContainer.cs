/*
 * Holds a key ID and help URL for a step-up gacha; it has no behaviour.
 */
using LitJson;
using LitJson.CalreTo;

public class StepUpGachaInfoContainer {
	public int KeyID;
	public string HelpURL;
}
