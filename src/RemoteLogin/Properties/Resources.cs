namespace RemoteLogin.Properties {
    using System.Globalization;
    
    
    /// <summary>
    ///   En klass for udtrykkelige styrede ressourcer o.a., der udfører stærk type.
    /// </summary>
    // Denne klasse er oprettet af klassen StronglyTypedResourceBuilder,
    // der genereres automatisk via et værktøj som ResGen eller Visual Studio.
    // Hvis du vil føje eller fjerne et medlem, skal du redigere .ResX-filen
    // og derefter genkøre ResGen med /str-indstillingen eller genbygge dit VS-projekt.
    internal class Resources {
        
        private static global::System.Resources.ResourceManager _resMgr;
        
        private static global::System.Globalization.CultureInfo _resCulture;
        
        /// <summary>
        /// All members are static, so no instance is needed.
        /// </summary>
        internal Resources() {
        }
        
        /// <summary>
        ///   Gets the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is built on first access and reused afterwards. The name must match
                // the embedded resource's manifest name, or lookups throw
                // MissingManifestResourceException.
                if (object.ReferenceEquals(_resMgr, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RemoteLogin.Properties.Resources", typeof(Resources).Assembly);
                    _resMgr = temp;
                }
                return _resMgr;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                // Null means lookups fall back to the current thread's CurrentUICulture.
                return _resCulture;
            }
            set {
                _resCulture = value;
            }
        }
    }
}
