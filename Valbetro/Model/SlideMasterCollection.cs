/*
 * A typed list of SlideMaster objects built on CollectionBase, with name and size lookups and a
 * typed enumerator. Lookups scan in list order and return the first match or null. FindBySize
 * tries "Blank Presentation" followed by zero to five spaces and then "WxH", fewest spaces first.
 * Typed reads cast each item to SlideMaster.
 */
using System;
using System.Collections;
using System.Drawing;

namespace Valbetro.Model {
    [Serializable]
    public sealed class SlideMasterCollection : System.Collections.CollectionBase {
                
        /// <summary>
        /// Wraps the base list's enumerator, and Current casts to SlideMaster. Changing the
        /// collection while enumerating makes the underlying ArrayList enumerator throw
        /// InvalidOperationException.
        /// </summary>
        public sealed class SlideMasterEnumerator : System.Collections.IEnumerator {
            private IEnumerator  baseEnumerator;
            private IEnumerable  temp;

            public SlideMasterEnumerator(SlideMasterCollection mappings) {
                this.temp = (IEnumerable)(mappings);
                this.baseEnumerator = temp.GetEnumerator();
            }
            public SlideMaster Current { get { return (SlideMaster)(baseEnumerator.Current); } }

            System.Object System.Collections.IEnumerator.Current {
                get { return baseEnumerator.Current; }
            }

            public bool MoveNext() {
                return baseEnumerator.MoveNext();
            }

            bool System.Collections.IEnumerator.MoveNext() {
                return baseEnumerator.MoveNext();
            }

            public void Reset() {
                baseEnumerator.Reset();
            }

            void System.Collections.IEnumerator.Reset() {
                baseEnumerator.Reset();
            }
        }

        public SlideMasterCollection() { }

        /// <summary>
        /// Only references are copied, so both collections share the same SlideMaster objects.
        /// </summary>
        public SlideMasterCollection(SlideMasterCollection value) { this.AddRange(value); }

        public SlideMasterCollection(SlideMaster[] value) { this.AddRange(value); }

        /// <summary>
        /// String.Equals compares ordinally, so the match is exact and case-sensitive.
        /// </summary>
        public SlideMaster GetByName(string name_) {
            foreach(SlideMaster item in this.List) {
                if (item.Name.Equals(name_)) {
                    return item;
                }
            }
            return null;
        }

        public SlideMaster FindBySize(Size sizeIn)
        {
            // Example: Size(800, 600) gives "800x600". The keys tried are "Blank
            // Presentation800x600", then "Blank Presentation 800x600", and so on up to five spaces
            // before the size.
            string sizePostFix = string.Format("{0}x{1}", sizeIn.Width, sizeIn.Height);

            string key = "Blank Presentation" + sizePostFix;
            foreach (SlideMaster item in this.List)
            {
                if (item.Name.Equals(key))
                {
                    return item;
                }
            }

            key = "Blank Presentation " + sizePostFix;
            foreach (SlideMaster item in this.List)
            {
                if (item.Name.Equals(key))
                {
                    return item;
                }
            }

            key = "Blank Presentation  " + sizePostFix;
            foreach (SlideMaster item in this.List)
            {
                if (item.Name.Equals(key))
                {
                    return item;
                }
            }

            key = "Blank Presentation   " + sizePostFix;
            foreach (SlideMaster item in this.List)
            {
                if (item.Name.Equals(key))
                {
                    return item;
                }
            }

            key = "Blank Presentation    " + sizePostFix;
            foreach (SlideMaster item in this.List)
            {
                if (item.Name.Equals(key))
                {
                    return item;
                }
            }

            key = "Blank Presentation     " + sizePostFix;
            foreach (SlideMaster item in this.List)
            {
                if (item.Name.Equals(key))
                {
                    return item;
                }
            }

            return null;
        }
        public SlideMaster this[int index] {
            get { return (SlideMaster)(this.List[index]); }
            set { this.List[index] = value; }
        }

        /// <summary>
        /// Going through List runs CollectionBase's validation, so adding null throws
        /// ArgumentNullException. The return value is the new item's index.
        /// </summary>
        public int Add(SlideMaster value) { return List.Add(value); }

        public void AddRange(SlideMaster[] value) {
            for (int i = 0; (i < value.Length); i = (i + 1)) {
                this.Add(value[i]);
            }
        }

        public void AddRange(SlideMasterCollection value) {
            for (int i = 0; (i < value.Count); i = (i + 1)) {
                this.Add(value[i]);
            }
        }

        public bool Contains(SlideMaster value) { return List.Contains(value); }

        public void CopyTo(SlideMaster[] array, int index) { this.List.CopyTo(array, index); }

        public int IndexOf(SlideMaster value) { return List.IndexOf(value); }

        public void Insert(int index, SlideMaster value) { List.Insert(index, value); }

        /// <summary>
        /// The "new" keyword hides the base GetEnumerator, so foreach on a SlideMasterCollection
        /// variable yields SlideMaster items. Through IEnumerable, the untyped base enumerator is
        /// used instead.
        /// </summary>
        public new SlideMasterEnumerator GetEnumerator() {
            return new SlideMasterEnumerator(this);
        }

        /// <summary>
        /// CollectionBase throws ArgumentException when the master is not in the list.
        /// </summary>
        public void Remove(SlideMaster value) { List.Remove(value); }
    }
}
