using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace WelnoVex.Flightsim.UITypeEditors
{
    /// <summary>
    /// Edits a parking spot's airline codes in the AirlineCodesEditorGUI dialog.
    /// </summary>
    public class AirlineCodesEditor : UITypeEditor
    {
        /// <summary>
        /// The codes are edited in a modal dialog.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Shows the dialog filled with value and returns the codes it holds when closed with its
        /// button; otherwise value is kept.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            using (AirlineCodesEditorGUI dialog = new AirlineCodesEditorGUI())
            {
                dialog.Value = (string)value;
                return editorService.ShowDialog(dialog) == DialogResult.OK ? dialog.Value : value;
            }
        }
    }
}
