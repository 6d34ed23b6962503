/*
 * Runs a WPF application from its own entry point and shows this window, whose content
 * InitializeComponent loads from markup.
 */
using System;
using System.Windows;

namespace Example
{
    public partial class MainWindow : Window
    {
        #region Ctor
        public MainWindow()
        {
            InitializeComponent();
        }
        #endregion

        #region Entry Point
        /// <summary>
        /// WPF requires its UI thread to use a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            new Application().Run(new MainWindow());
        }
        #endregion
    }
}
