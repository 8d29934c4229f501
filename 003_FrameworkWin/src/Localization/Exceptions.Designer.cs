namespace Framework.Win.Localization {
	
	
	/// <summary>
	///   Egy olyan erősen típusos erőforrásosztály, amellyel lehetővé válik a lokalizált karakterláncok lekérdezése stb.
	/// </summary>
	// Ezt az osztályt a ResGen vagy a Visual Studio automatikusan létrehozta a StronglyTypedResourceBuilder
	// osztály által egy .ResX fájlból, illetve a Tagok hozzáadása vagy törlése használatával ennek a projektnek az újbóli létrehozása nélkül.
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Exceptions {
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Exceptions() {
		}
		
		/// <summary>
		///   A gyorsítótárban lévő erőforrás-visszatérő példány lekérése, amely ehhez az osztályhoz van társítva.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Framework.Win.Localization.Exceptions", typeof(Exceptions).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		/// <summary>
		///   Felülbírálja az aktuális szál CurrentUICulture tulajdonságát az összes
		///   erőforrás-kikeresési eset esetében ezt az erősen típusos erőforrásosztályt használva.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		
		internal static string AccessDenied {
			get {
				return ResourceManager.GetString("AccessDenied", resourceCulture);
			}
		}
	}
}
