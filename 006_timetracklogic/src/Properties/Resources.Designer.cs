namespace time.track.logic.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("time.track.logic.Properties.Resources", typeof(Resources).Assembly);

                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static global::System.Drawing.Bitmap r_acumulado_bolsa_xl
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("r_acumulado_bolsa_xl", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap r_comunicacoes_xl
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("r_comunicacoes_xl", resourceCulture); }
        }
    }
}
