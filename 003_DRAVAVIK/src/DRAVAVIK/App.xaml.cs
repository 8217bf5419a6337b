/*
 * Ends the whole process with exit code 0 as soon as the Windows session starts ending.
 */
using System;
using System.Windows;

namespace DRAVAVIK
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_SessionEnding(object sender, SessionEndingCancelEventArgs e)
        {
            System.Environment.Exit(0);
        }
    }
}
