/*
 * Holds a solution's slides in an ArrayList, with public reads and internal add, insert and
 * remove. Its own SlideEnumerator walks by index, so a foreach sees the list as it is at each step
 * rather than throwing when it changes. ToSortedList and FindByName give name-based views.
 */
using System;
using System.Collections;


namespace Valbetro.Model
{
    public sealed class SlideSolution
    {
        public sealed class SlideEnumerator
        {
            private int _index = -1;
            private SlideSolution _coll = null;

            public SlideEnumerator(SlideSolution coll)
            {
                _coll = coll;
            }

            public Slide Current { get { return _coll[_index]; } }

            /// <summary>
            /// With Count 3, the index becomes 0, 1 and 2, and the fourth call returns false.
            /// Reading Current before the first MoveNext indexes -1 and throws.
            /// </summary>
            public bool MoveNext()
            {
                if (_index >= _coll.Count - 1)
                    return false;
                _index++;
                return true;
            }

            public void Reset()
            {
                _index = -1;
            }
        }

        private IList List = new ArrayList();

        public int Count { get { return List.Count; } }

        public Slide this[int index] { get { return (Slide)List[index]; } }

        public int IndexOf(Slide s) { return List.IndexOf(s); }

        public SlideEnumerator GetEnumerator()
        {
            return new SlideEnumerator(this);
        }

        internal int Add(Slide s) { return List.Add(s); }

        /// <summary>
        /// Only the first occurrence is removed, and a slide not in the list is ignored.
        /// </summary>
        internal void Remove(Slide s)
        {
            if (List.Contains(s))
                List.Remove(s);
        }

        internal void Insert(int index, Slide s) { List.Insert(index, s); }

        public bool Contains(Slide s) { return List.Contains(s); }

        /// <summary>
        /// Slides flagged removed are skipped. Two live slides with the same name make
        /// SortedList.Add throw ArgumentException, and a null name throws ArgumentNullException.
        /// </summary>
        public SortedList ToSortedList()
        {
            SortedList result = new SortedList(List.Count);
            foreach (Slide s in List)
            {
                if (!s.IsRemoved)
                    result.Add(s.Name, s);
            }

            return result;
        }

        /// <summary>
        /// Unlike ToSortedList, this does not skip removed slides. Slides with a null name are
        /// passed over.
        /// </summary>
        public Slide FindByName(string name_)
        {
            foreach (Slide s in List)
            {
                if (s.Name != null && s.Name.Equals(name_))
                {
                    return s;
                }
            }
            return null;
        }
    }
}
