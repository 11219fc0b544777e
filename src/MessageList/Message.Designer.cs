namespace JewelryMaster.MessageList {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラス。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスにより
    // ResGen または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Message {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Message() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JewelryMaster.MessageList.Message", typeof(Message).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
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
        
        internal static string Button_No {
            get {
                return ResourceManager.GetString("Button_No", resourceCulture);
            }
        }
        
        internal static string Button_Ok {
            get {
                return ResourceManager.GetString("Button_Ok", resourceCulture);
            }
        }
        
        internal static string Button_Yes {
            get {
                return ResourceManager.GetString("Button_Yes", resourceCulture);
            }
        }
        
        internal static string M001_Title {
            get {
                return ResourceManager.GetString("M001_Title", resourceCulture);
            }
        }
        
        internal static string M001_Txt {
            get {
                return ResourceManager.GetString("M001_Txt", resourceCulture);
            }
        }
        
        internal static string M002_Title {
            get {
                return ResourceManager.GetString("M002_Title", resourceCulture);
            }
        }
        
        internal static string M002_Txt {
            get {
                return ResourceManager.GetString("M002_Txt", resourceCulture);
            }
        }
        
        internal static string M003_Title {
            get {
                return ResourceManager.GetString("M003_Title", resourceCulture);
            }
        }
        
        internal static string M003_Txt {
            get {
                return ResourceManager.GetString("M003_Txt", resourceCulture);
            }
        }
        
        internal static string M004_Title {
            get {
                return ResourceManager.GetString("M004_Title", resourceCulture);
            }
        }
        
        internal static string M004_Txt {
            get {
                return ResourceManager.GetString("M004_Txt", resourceCulture);
            }
        }
        
        internal static string M005_Title {
            get {
                return ResourceManager.GetString("M005_Title", resourceCulture);
            }
        }
        
        internal static string M005_Txt {
            get {
                return ResourceManager.GetString("M005_Txt", resourceCulture);
            }
        }
        
        internal static string M006_Title {
            get {
                return ResourceManager.GetString("M006_Title", resourceCulture);
            }
        }
        
        internal static string M006_Txt {
            get {
                return ResourceManager.GetString("M006_Txt", resourceCulture);
            }
        }
        
        internal static string Unlock_Title {
            get {
                return ResourceManager.GetString("Unlock_Title", resourceCulture);
            }
        }
        
        internal static string Unlock_Txt {
            get {
                return ResourceManager.GetString("Unlock_Txt", resourceCulture);
            }
        }
    }
}
