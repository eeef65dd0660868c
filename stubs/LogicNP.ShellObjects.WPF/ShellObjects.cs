// STAND-IN for the shell app-bar control of the LogicNP ShellObjects library (assembly name fixed
// by MainWindow.xaml). The real control registers the host window as a Windows app bar docked at
// an edge of a screen, so that other windows do not cover it. This stand-in only keeps the values
// it is given: the window is not registered as an app bar.
using System.Windows;

namespace LogicNP.ShellObjects
{
    public enum DockingEdges
    {
        None,
        Top,
        Bottom,
        Left,
        Right
    }

    public class ShellAppBarWPF : FrameworkElement
    {
        public Window HostWindow { get; set; }
        public DockingEdges DockingEdge { get; set; }
        public System.Windows.Forms.Screen DockingScreen { get; set; }
    }

    public class ShellPopup
    {
        public string TextString { get; set; }
    }
}
