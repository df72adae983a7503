public partial class MyPageTransControl
{
	/// <summary>
	/// Built once during static initialization; the field is not readonly, so it can still be
	/// reassigned.
	/// </summary>
	private static MyPageTransControl _Instance = new MyPageTransControl();

	/// <summary>
	/// Only the reference is readonly; entries keyed by string can still be added or removed.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<string, MyPageTransControl.TRANS_ACTION> MyTransDictionary;

	private System.Collections.Generic.LinkedList<MyPageTransControl.TRANS_LOG> MyTransLog;

	private string MyLastTransCode;

	public MainMenu MyMainMenu;
}
