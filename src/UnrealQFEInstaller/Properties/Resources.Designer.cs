namespace UnrealQFEInstaller.Properties {
    /// <summary>
    ///   Proqrammda istifadə etmək üçün, lokallaşdırılmış sətirləri axtaran və s. kimi işləri yerinə yetirən,
    ///   məxsus, daxili tipli təhlükəsiz resurs sinifi.
    /// </summary>
    // Bu sinif ResGen və ya Visual Studio kimi bir vasitə ilə StronglyTypedResourceBuilder
    // sinfindən avtomatik olaraq yaradıldı.
    // Üzv əlavə və ya silmək üçün .ResX faylını redaktə edib /str seçimi ilə ResGen
    // yenidən işlədin və ya VS layihənizi yenidən qurun.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>
        ///   Bu sinif tərəfindən istifadə edilən, keşlənmiş ResourceManager örneyini qaytarır.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("UnrealQFEInstaller.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Bu gücləndirilmiş resurs sinfi istifadə edərək cari iş iplik üçün
        ///   CurrentUICulture xassəsini dəyiş, bütün resurs axtarışları üçün dəyiş.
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
    }
}
