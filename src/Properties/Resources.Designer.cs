namespace VdcModuleFived.Properties
{
    /// <summary>
    /// Strongly typed access to the images in Resources.resx (blank placeholders).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("VdcModuleFived.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap scheduleNew
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("scheduleNew"))); }
        }

        internal static global::System.Drawing.Bitmap scheduleImport
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("scheduleImport"))); }
        }

        internal static global::System.Drawing.Bitmap createTasks
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("createTasks"))); }
        }

        internal static global::System.Drawing.Bitmap scheduler
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("scheduler"))); }
        }
    }
}
