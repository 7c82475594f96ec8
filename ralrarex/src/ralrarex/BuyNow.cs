/*
 * Returns the store link kept in the URL value under a current-user registry key built from pubId
 * and skuId. It falls back to the built-in URL when the key is missing, the value is absent or
 * null, or reading throws.
 */
namespace ralrarex{
	internal sealed class BuyNow{

		private BuyNow(){}

		internal static string GetBuyUrl(){
			return GetUrl();
		}

		private static readonly string pubId = "PUB_ID_PLACEHOLDER";
		private static readonly string skuId = "SKU_ID_PLACEHOLDER";
		private static readonly string URL = "http://store.eSellerate.net/zenrador/onlinestore";

		private static string GetUrl(){

			string r = null;
			try{
				Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
				if(key == null){
					return URL;
				}

				Microsoft.Win32.RegistryKey result = key.OpenSubKey(@"Software\eSellerate\Affiliates\"+pubId+"\\"+skuId);
				if(result==null){
					key.Close();
					return URL;
				}
				r = (string)result.GetValue("URL",URL);
				result.Close();
			} catch {
				r = URL;
			}
			if(r==null){
				r = URL;
			}
			return r;
		}
	}
}
