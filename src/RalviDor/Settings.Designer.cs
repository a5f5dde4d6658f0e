namespace RalviDor {
    
    
    internal class Settings {
        public Settings() {
            
        }
        public static string ApplicationData = "";
    }
}
