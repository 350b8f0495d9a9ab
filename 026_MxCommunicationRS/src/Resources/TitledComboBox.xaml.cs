using System.Windows.Controls;

namespace MxCommunicationRS.Resources
{
    /// <summary>
    /// Логика взаимодействия для TitledComboBox.xaml
    /// </summary>
    public partial class TitledComboBox : UserControl
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public TitledComboBox()
        {
            // This loads the XAML markup, which must happen before any named element is used.
            InitializeComponent();
        }
    }
}
