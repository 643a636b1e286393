using System.Windows;

namespace RocketHotFixInstaller;

/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App : Application
{
}
