using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

namespace WelnoVex.Flightsim.Scenery
{
    ///<summary>
    /// Mark as field not to serialized.
    ///</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class NotUndoableAttribute : Attribute
    {}

    ///<summary>
    /// Base class that keeps undo and redo state of its fields.
    ///</summary>
    [Serializable]
    public abstract class UndoBase : IUndoableObject
    {
        #region Undo And Redo Private Member Variables

        /// <summary>
        /// Scratch slot for the snapshot being restored; excluded so snapshots never hold previous
        /// snapshots.
        /// </summary>
        [NotUndoable]
        private byte[] currentValue;
        /// <summary>
        /// Each entry is one serialized field dictionary; excluded from snapshots like the redo
        /// stack.
        /// </summary>
        [NotUndoable]
        private readonly Stack<byte[]> undoStack = new Stack<byte[]>();           
        [NotUndoable]
        private readonly Stack<byte[]> redoStack = new Stack<byte[]>();
        /// <summary>
        /// Set while undo or redo snapshots this object, since each child snapshots itself then.
        /// </summary>
        [NotUndoable]
        private bool skipChildren;

        #endregion

        #region IUndoableObject Members

        /// <summary>
        /// Explicit implementations route interface calls to the protected methods below, so nested
        /// undoable fields are reached through this interface.
        /// </summary>
        void IUndoableObject.CopyState(bool clearRedoStack)
        {
            CopyState(clearRedoStack);
        }

        void IUndoableObject.UndoChanges()
        {
            UndoChanges();
        }

        void IUndoableObject.RedoChanges()
        {
            RedoChanges();
        }

        #endregion
        
        /// <summary>
        /// our API to access undo/redo as I can't exposed ttheinterface member variables out.
        /// </summary>
        protected internal void SaveState()
        {
            // A new edit point discards redo history, since the old redo branch no longer follows
            // this state.
            CopyState(true);
        }

        #region Helper Methods
        /// <summary>
        /// Make a copy of this object and all (undoable) membered objects
        /// </summary>
        protected internal void CopyState(bool clearRedoStack)
        {
            // Undo and redo pass false so taking a snapshot mid-operation keeps the other history
            // intact.
            if (clearRedoStack)
                redoStack.Clear();

            // serialize fields into stream
            Type currentType = GetType();            
            // Keys are DeclaringType name plus field name, so equally named fields in base and
            // derived classes stay apart.
            var hybridDictionary = new HybridDictionary();

            // Walks from the runtime type up to but not including UndoBase, so UndoBase's own
            // fields are never captured. Each type's private fields must be read at its own level.
            do
            {
                var fieldInfos = currentType.GetFields(BindingFlags.Public | BindingFlags.NonPublic |
                    BindingFlags.Instance);
                foreach (var field in fieldInfos)
                {
                    // GetFields on a derived type also returns inherited public and protected
                    // fields; this check stores each field once, under its declaring type.
                    if (field.DeclaringType == currentType)
                    {
                        if (!NotUndoableField(field))
                        {
                            object fieldValue = field.GetValue(this);
                            // Undoable children keep their own stacks and snapshot themselves;
                            // only a null child is recorded here, as a key holding null.
                            if (typeof(IUndoableObject).IsAssignableFrom(field.FieldType))
                            {
                                // If this reference is another undoable object, call its CopyState method
                                if (fieldValue == null)
                                {
                                    // store null metadata + all undoabel members of above should be
                                    // serialized
                                    hybridDictionary.Add(GetFieldName(field), null);
                                }
                                else if (!skipChildren)
                                {
                                    ((IUndoableObject)fieldValue).CopyState(clearRedoStack);
                                }
                            }
                            else
                            {
                                // Place this reference in the collection that will be saved to the undo buffer
                                hybridDictionary.Add(GetFieldName(field), fieldValue);
                            }
                        }
                    }
                }

                currentType = currentType.BaseType;

            } while (currentType != typeof(UndoBase));

            using (var memoryStream = new MemoryStream())
            {
                var binaryFormatter = new BinaryFormatter();
                // Every stored value must be serializable by BinaryFormatter or Serialize throws,
                // after child objects have already pushed their own snapshots.
                binaryFormatter.Serialize(memoryStream, hybridDictionary);
                undoStack.Push(memoryStream.ToArray());
            }
        }

        /// <summary>
        /// Restore values from undo buffer
        /// </summary>
        protected internal void UndoChanges()
        {
            // One stack entry is pushed by CopyState just below, then two are popped, so with a
            // single saved state the second Pop throws.
            if (undoStack.Count > 0)
            {
                // Save current state to redo buffer
                try
                {
                    skipChildren = true;
                    CopyState(false);
                }
                finally
                {
                    skipChildren = false;
                }

                // pop the current value off the undo stack
                currentValue = undoStack.Pop();

                // Push the current value onto the redo stack
                redoStack.Push(currentValue);

                // Retrieve the historic redo value
                currentValue = undoStack.Pop();
                HybridDictionary hybridDictionary;

                // Convert the retrieved value into a memory stream
                using (var memoryStream = new MemoryStream(currentValue))
                {
                    memoryStream.Position = 0;

                    // Create a binary formatter
                    var binaryFormatter = new BinaryFormatter();

                    // Restore the dictionary of changed elements
                    // Deserialize the memory stream
                    hybridDictionary = (HybridDictionary)binaryFormatter.Deserialize(memoryStream);
                }

                // Iterate through the fields of this object
                Type currentType = GetType();
                do
                {
                    var fieldInfos = currentType.GetFields(BindingFlags.Public | BindingFlags.NonPublic |
                                                           BindingFlags.Instance);
                    foreach (var field in fieldInfos)
                    {
                        if (field.DeclaringType == currentType)
                        {
                            // If field is not marked NotUndoable
                            if (!NotUndoableField(field))
                            {
                                object fieldValue = field.GetValue(this);

                                // If this reference is another undoable object, call its UndoChanges method
                                if (typeof (IUndoableObject).IsAssignableFrom(field.FieldType))
                                {
                                    // A key present for an undoable field means it was null at
                                    // that snapshot, so it is set back to null.
                                    if (hybridDictionary.Contains(GetFieldName(field)))
                                    {
                                        // The child object being dropped is not asked to undo; its
                                        // stacks leave with it.
                                        field.SetValue(this, null);
                                    }
                                    else
                                    {
                                        // A child that is null now but was not recorded as null is
                                        // skipped and stays null.
                                        if (fieldValue != null)
                                        {
                                            ((IUndoableObject) fieldValue).UndoChanges();
                                        }
                                    }
                                }
                                else
                                {
                                    // copy the saved value back to this objects field
                                    field.SetValue(this, hybridDictionary[GetFieldName(field)]);
                                }
                            }
                        }
                    }
                    currentType = currentType.BaseType;
                } while (currentType != typeof (UndoBase));
            }
        }

        /// <summary>
        /// Restore values back to redo buffer
        /// </summary>
        protected internal void RedoChanges()
        {
            // Snapshots current state onto undo without clearing redo, so undo and redo can
            // alternate.
            if (redoStack.Count > 0)
            {
                // Save current state to undo buffer
                try
                {
                    skipChildren = true;
                    CopyState(false);
                }
                finally
                {
                    skipChildren = false;
                }

                // pop the current value off the redo stack
                currentValue = redoStack.Pop();
                HybridDictionary hybridDictionary;

                // Convert the retrieved value into a memory stream
                using (var memoryStream = new MemoryStream(currentValue))
                {
                    memoryStream.Position = 0;

                    // Create a binary formatter
                    var binaryFormatter = new BinaryFormatter();

                    // Restore the dictionary of changed elements
                    // Deserialize the memory stream
                    hybridDictionary = (HybridDictionary)binaryFormatter.Deserialize(memoryStream);
                }

                // Iterate through the fields of this object
                Type currentType = GetType();
                do
                {
                    var fieldInfos = currentType.GetFields(BindingFlags.Public | BindingFlags.NonPublic |
                        BindingFlags.Instance);
                    foreach (var field in fieldInfos)
                    {
                        if (field.DeclaringType == currentType)
                        {
                            // If field is not marked NotUndoable
                            if (!NotUndoableField(field))
                            {
                                object fieldValue = field.GetValue(this);

                                // If this reference is another undoable object, call its RedoChanges method
                                if (typeof(IUndoableObject).IsAssignableFrom(field.FieldType))
                                {
                                    // Same null marker rule as in UndoChanges; recorded-null
                                    // undoable fields are cleared.
                                    if (hybridDictionary.Contains(GetFieldName(field)))
                                    {
                                        field.SetValue(this, null);
                                    }
                                    else
                                    {
                                        if (fieldValue != null)
                                        {
                                            ((IUndoableObject)fieldValue).RedoChanges();
                                        }
                                    }
                                }
                                else
                                {
                                    // copy the saved value back to this objects field
                                    field.SetValue(this, hybridDictionary[GetFieldName(field)]);
                                }
                            }
                        }
                    }
                    currentType = currentType.BaseType;
                } while (currentType != typeof(UndoBase));
            }
        }

        private static bool NotUndoableField(FieldInfo field)
        {
            return Attribute.IsDefined(field, typeof(NotUndoableAttribute));
        }

        private static string GetFieldName(FieldInfo field)
        {
           // The "!" separator joins type and field name into one dictionary key; two declaring
           // types with the same short name in different namespaces would share keys.
           return field.DeclaringType.Name + "!" + field.Name;
        }

        #endregion
    }
}
