/*
 * Code-behind for a MAUI page whose layout comes from its XAML, compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace TELRANOR.App.Views.Galravo {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StrengthandWeeknessReport : ContentPage {
        public StrengthandWeeknessReport() {
            // Builds the XAML-declared controls; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
