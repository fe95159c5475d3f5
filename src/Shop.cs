/// <summary>
/// Store-side flags kept by ServicesManager; isLoginFacebook says the last account was Facebook's.
/// </summary>
public class Shop
{
	public bool isLoginFacebook = false;
}
