/*
 * Plain data holder for an icon entry: name, image path, working directory, executable path and
 * id.
 */
namespace IxroRex
{
    public class IconInfo
    {
        /// <summary>
        /// Nombre
        /// </summary>
        public string Name { get; set; }
        
        public string ImagePath { get; set; }  
        public string working_dir { get; set; }
        public string ExecPath { get; set; }

        public string id { get; set; }
    }
}
