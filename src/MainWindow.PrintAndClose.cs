/*
 * Handles printing the drawing canvas and confirming unsaved work when the main window closes.
 * Printing first fixes the canvas to its rendered size and removes l1, l2 and selR, so the print
 * dialog receives the canvas without them. Both changes are reversed once the dialog returns. On
 * close, if vBeams holds any items, the user is asked whether to save. Choosing Cancel, or
 * dismissing the file dialog, cancels the close. Two private enums define the editing modes and
 * the diagram kinds.
 */
using CarlosAg.ExcelXmlWriter;
using CommonDialog;
using MathNet.Numerics.LinearAlgebra.Double;
using Microsoft.Win32;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VisualPrint;

namespace Ever
{
    /// <summary>
    /// Logica di interazione per MainWindow
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {

        /// <summary>
        /// Starting at 1 makes the later members 2 through 6, with nodeloads = 2 and beams = 6.
        /// </summary>
        private enum mode
        {
            node = 1,
            nodeloads,
            loads,
            sections,
            materials,
            beams
        }

        private enum drawDiagType
        {
            /// <summary>
            /// None is -1, so the real diagram kinds run from 0 to 3: AxialForce 0, Shear 1, Moment
            /// 2, Deformation 3.
            /// </summary>
            None = -1,
            AxialForce,
            Shear, 
            Moment,
            Deformation
        }

        /// <summary>
        /// Menu Print
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button24_Click_1(object sender, RoutedEventArgs e)
        {
            // Explicit sizes taken from the rendered size give the print dialog a definite canvas
            // size; NaN afterwards returns the canvas to automatic sizing.
            canvas1.Width = canvas1.ActualWidth;
            canvas1.Height = canvas1.ActualHeight;
            canvas1.Children.Remove(l1);
            canvas1.Children.Remove(l2);
            canvas1.Children.Remove(selR);
            var dialog = new VisualPrintDialog(canvas1);
            dialog.ShowDialog();
            canvas1.Width = Double.NaN;
            canvas1.Height = Double.NaN;
            // The elements are re-added at the end of Children, so they draw above the other
            // children unless a z-index says otherwise.
            canvas1.Children.Add(l1);
            canvas1.Children.Add(l2);
            canvas1.Children.Add(selR);
        }


        /// <summary>
        /// User wants to exit the application
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {

            if (vBeams.Count != 0)
            {
                CustomDialog dialog = new CustomDialog(0);
                dialog.Buttons = CustomDialogButtons.YesNoCancel;
                dialog.Caption = (string) Application.Current.FindResource("SavingStructure");
                dialog.DefaultButton = CustomDialogResults.Yes;
                dialog.InstructionHeading = (string)Application.Current.FindResource("QuestionSaving");
                dialog.InstructionText = (string)Application.Current.FindResource("WarningNoSave");
                dialog.InstructionIcon = CustomDialogIcons.Warning;

                CustomDialogResults result = dialog.Show();
                switch (result)
                {
                    case CustomDialogResults.No:
                        // Returning without setting Cancel lets the window close and discards the
                        // structure.
                        return;

                    case CustomDialogResults.Cancel:
                        e.Cancel = true;
                        break;

                    case CustomDialogResults.Yes:
                        Microsoft.Win32.SaveFileDialog saveDlg = new Microsoft.Win32.SaveFileDialog();
                        saveDlg.Filter = "Ever File (*.evr)|*.evr";
                        saveDlg.Title = (string)Application.Current.FindResource("SaveStructure");
                        saveDlg.OverwritePrompt = true;
                        saveDlg.ShowDialog();
                        // ShowDialog's result is ignored; an empty FileName is what signals that
                        // the user dismissed the dialog, and in that case the close is cancelled.
                        if (saveDlg.FileName != "")
                        {
                            saveToFile(saveDlg.FileName);
                        }
                        else e.Cancel = true;
                        break;
                }

            }

        }
    }





}
