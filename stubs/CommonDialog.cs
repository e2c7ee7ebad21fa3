// Stand-in for the CommonDialog library (CustomDialog), which no package registry serves.
// Written from this program's calls: it shows a WPF MessageBox with the dialog's texts, buttons,
// icon and default button, and maps the answer back to CustomDialogResults.
using System;
using System.Linq;
using System.Windows;

namespace CommonDialog
{
    public enum CustomDialogButtons { OK, Close, YesNoCancel }

    public enum CustomDialogIcons { Information, Question, Warning }

    public enum CustomDialogResults { Yes, No, Cancel }

    public class CustomDialog
    {
        public CustomDialogButtons Buttons { get; set; }
        public string Caption { get; set; }
        public CustomDialogResults DefaultButton { get; set; }
        public string InstructionHeading { get; set; }
        public string InstructionText { get; set; }
        public string AdditionalDetailsText { get; set; }
        public CustomDialogIcons InstructionIcon { get; set; }

        public CustomDialog() { }

        public CustomDialog(int style) { }

        public CustomDialogResults Show()
        {
            string text = string.Join(Environment.NewLine + Environment.NewLine,
                new[] { InstructionHeading, InstructionText, AdditionalDetailsText }.Where(s => !string.IsNullOrEmpty(s)));
            MessageBoxButton buttons = Buttons == CustomDialogButtons.YesNoCancel ? MessageBoxButton.YesNoCancel : MessageBoxButton.OK;
            MessageBoxImage icon = InstructionIcon == CustomDialogIcons.Question ? MessageBoxImage.Question
                : InstructionIcon == CustomDialogIcons.Warning ? MessageBoxImage.Warning : MessageBoxImage.Information;
            MessageBoxResult defaultResult = buttons == MessageBoxButton.OK ? MessageBoxResult.OK
                : DefaultButton == CustomDialogResults.No ? MessageBoxResult.No
                : DefaultButton == CustomDialogResults.Cancel ? MessageBoxResult.Cancel : MessageBoxResult.Yes;
            switch (MessageBox.Show(text, Caption ?? "", buttons, icon, defaultResult))
            {
                case MessageBoxResult.Yes:
                case MessageBoxResult.OK:
                    return CustomDialogResults.Yes;
                case MessageBoxResult.No:
                    return CustomDialogResults.No;
                default:
                    return CustomDialogResults.Cancel;
            }
        }
    }
}
