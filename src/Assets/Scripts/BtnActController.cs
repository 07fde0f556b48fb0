//アプリのボタンが動いてよいかどうか
public static class BtnActController {
	/// <summary>
	/// Starts true; AppButtonManager ignores its clicks while this is false.
	/// </summary>
	public static bool MsButtonFlg = true;
}
