// Stands in for the protobuf-csharp-port lite runtime: a list that can be frozen once its message is built.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Google.ProtocolBuffers.Collections
{
    /// <summary>
    /// Mutable until MakeReadOnly; any later change throws NotSupportedException.
    /// </summary>
    public sealed class PopsicleList<T> : IPopsicleList<T>
    {
        private readonly List<T> _items = new List<T>();
        private bool _readOnly;

        public void MakeReadOnly()
        {
            _readOnly = true;
        }

        public T this[int index]
        {
            get { return _items[index]; }
            set
            {
                CheckMutable();
                _items[index] = value;
            }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return _readOnly; }
        }

        public void Add(T item)
        {
            CheckMutable();
            _items.Add(item);
        }

        public void Insert(int index, T item)
        {
            CheckMutable();
            _items.Insert(index, item);
        }

        public bool Remove(T item)
        {
            CheckMutable();
            return _items.Remove(item);
        }

        public void RemoveAt(int index)
        {
            CheckMutable();
            _items.RemoveAt(index);
        }

        public void Clear()
        {
            CheckMutable();
            _items.Clear();
        }

        public int IndexOf(T item)
        {
            return _items.IndexOf(item);
        }

        public bool Contains(T item)
        {
            return _items.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void CheckMutable()
        {
            if (_readOnly)
            {
                throw new NotSupportedException("List is read-only");
            }
        }
    }
}
