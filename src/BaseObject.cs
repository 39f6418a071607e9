using System;
using System.Reflection;
using System.Collections;

namespace Pentasol {
    /// Fully copyable base object i.e. objects derived from this base object supports
    /// deep copying (all members including collections).
    public abstract class BaseObject : ICloneable {
        /// <summary>
        /// Builds a new instance through its parameterless constructor and copies public fields by
        /// position, relying on GetFields returning the fields in the same order for both objects,
        /// which holds because they are the same type.
        /// </summary>
        public Object Clone() {
            Object objCopy = Activator.CreateInstance(GetType());
            FieldInfo[] memberInfosCopy = objCopy.GetType().GetFields();
            int memberCountCopy = 0;

            foreach (FieldInfo memberInfo in this.GetType().GetFields()) {
                // Clone all members supporting the Icloneable interface
                Type typeICloneable = memberInfo.FieldType.GetInterface("ICloneable", true);
                if (typeICloneable != null) {
                    // A null field of a cloneable type stays null in the copy.
                    ICloneable cloneableMember = (ICloneable)memberInfo.GetValue(this);
                    memberInfosCopy[memberCountCopy].SetValue(objCopy, cloneableMember == null ? null : cloneableMember.Clone());
                } else {
                    // Fields that are not cloneable are copied as references, so both objects
                    // share them, except a list or dictionary that can be created empty: it gets a
                    // new instance of its own type with the same items, which the pass below then
                    // clones.
                    Object value = memberInfo.GetValue(this);
                    if (value is IList && value.GetType().GetConstructor(Type.EmptyTypes) != null) {
                        IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (Object item in (IList)value)
                            listCopy.Add(item);
                        value = listCopy;
                    } else if (value is IDictionary && value.GetType().GetConstructor(Type.EmptyTypes) != null) {
                        IDictionary dictionaryCopy = (IDictionary)Activator.CreateInstance(value.GetType());
                        foreach (DictionaryEntry entry in (IDictionary)value)
                            dictionaryCopy.Add(entry.Key, entry.Value);
                        value = dictionaryCopy;
                    }
                    memberInfosCopy[memberCountCopy].SetValue(objCopy, value);
                }

                // If the member is an IEnumerable object, search it for ICloneable members

                Type typeIEnumerable = memberInfo.FieldType.GetInterface("IEnumerable", true);
                // A field whose type is both cloneable and enumerable was already replaced by its
                // own Clone above; this pass then clones each element in the copy, turning a
                // shallow collection clone into a deep one.
                if (typeIEnumerable != null && memberInfo.GetValue(this) != null) {
                    IEnumerable enumerable = (IEnumerable)memberInfo.GetValue(this);
                    Type typeIList = memberInfosCopy[memberCountCopy].FieldType.GetInterface("IList", true);
                    Type typeIDictionary = memberInfosCopy[memberCountCopy].FieldType.GetInterface("IDictionary", true);

                    int arrayCount = 0;

                    // handle IList object
                    if (typeIList != null) {
                        IList list = (IList)memberInfosCopy[memberCountCopy].GetValue(objCopy);
                        foreach (Object obj in enumerable) {
                            // Check for cloneable objects; a null element stays null
                            typeICloneable = obj == null ? null : obj.GetType().GetInterface("ICloneable", true);
                            if (typeICloneable != null) {
                                ICloneable cloneableMember = (ICloneable)obj;
                                // Writing by index needs the copied list to hold at least as many
                                // items as the source, which a cloned list does.
                                list[arrayCount] = cloneableMember.Clone();
                            }
                            arrayCount++;
                        }
                    }
                    // handle IDictionary object
                    else if (typeIDictionary != null) {
                        IDictionary dictionary = (IDictionary)memberInfosCopy[memberCountCopy].GetValue(objCopy);
                        arrayCount = 0;
                        foreach (DictionaryEntry e in (IDictionary)enumerable) {
                            // check for cloneable objects
                            typeICloneable = e.Value == null ? null : e.Value.GetType().GetInterface("ICloneable", true);
                            if (typeICloneable != null) {
                                ICloneable cloneableMember = (ICloneable)e.Value;
                                // Dictionary values are cloned while keys are kept as shared
                                // references.
                                dictionary[e.Key] = cloneableMember.Clone();
                            }
                            arrayCount++;
                        }
                    }
                }

                memberCountCopy++;
            }
            return objCopy;
        }
    }
}
