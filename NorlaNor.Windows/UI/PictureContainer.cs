/*
 * A PictureBox that, through ParentControlDesigner, can hold child controls in the designer.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

[Designer(typeof(ParentControlDesigner))]
internal class PictureContainer : PictureBox
{
}
