/*
 * Checks UndoBase's state copy through IUndoableObject: CopyState(true) saves the fields,
 * UndoChanges restores them, and RedoChanges applies the later edit again. A [NotUndoable] field
 * keeps its current value, and a nested UndoBase field is restored through its parent.
 */
using WelnoVex.Flightsim.Scenery;
using Xunit;

namespace AirportScanner.Tests
{
    public class UndoBaseTests
    {
        private class Setting : UndoBase
        {
            public string Text;
            [NotUndoable]
            public int Kept;
        }

        [Fact]
        public void UndoRestoresTheSavedValueAndRedoAppliesTheEditAgain()
        {
            Setting setting = new Setting { Text = "before", Kept = 1 };
            IUndoableObject undoable = setting;

            undoable.CopyState(true);
            setting.Text = "after";
            setting.Kept = 2;
            undoable.UndoChanges();
            Assert.Equal("before", setting.Text);
            // Kept is marked NotUndoable, so it still holds 2 after the undo.
            Assert.Equal(2, setting.Kept);

            undoable.RedoChanges();
            Assert.Equal("after", setting.Text);
        }

        private class Holder : UndoBase
        {
            /// <summary>
            /// Child is itself an UndoBase; only the holder's CopyState is called.
            /// </summary>
            public Setting Child = new Setting { Text = "before" };
        }

        [Fact]
        public void UndoOnTheParentUndoesAChildsEditAndRedoAppliesItAgain()
        {
            Holder holder = new Holder();
            IUndoableObject undoable = holder;

            undoable.CopyState(true);
            holder.Child.Text = "after";
            undoable.UndoChanges();
            Assert.Equal("before", holder.Child.Text);

            undoable.RedoChanges();
            Assert.Equal("after", holder.Child.Text);
        }
    }
}
