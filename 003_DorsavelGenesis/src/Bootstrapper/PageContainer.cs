/*
 * Holds an ordered list of wizard page descriptors and supports lookup, insertion and removal by
 * page type or index.
 */
using System;
using System.Collections.Generic;
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using DORSAVEL.GENESIS.Bootstrapper.WizardPages;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    public class PageContainer
    {
        internal List<PageObject> Pages { get; private set; }

        internal PageContainer()
        {
            this.Pages = new List<PageObject>();
        }
        internal int Count
        {
            get
            {
                return this.Pages.Count;
            }
        }

        /// <summary>
        /// Returns the index of the first page whose type equals the given type exactly, so
        /// subclasses do not match; returns -1 when there is no match.
        /// </summary>
        internal int FirstIndexOf(Type type)
        {
            for (int index = 0; index < this.Pages.Count; index++)
            {
                if (this.Pages[index].WizardPageType == type)
                {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// The two trailing PageObject arguments are passed as null.
        /// </summary>
        internal void Insert(int index, Type type, String assemblyName)
        {
            this.Insert(index, new PageObject(type, assemblyName, null, null));
        }

        internal void Insert(int index, PageObject newPageObject)
        {
            this.Pages.Insert(index, newPageObject);
        }

        /// <summary>
        /// Removes only the first page of the type, if there is one.
        /// </summary>
        internal void RemoveFirstOccurance(Type type)
        {
            for (int index = 0; index < this.Pages.Count; index++)
            {
                if (this.Pages[index].WizardPageType == type)
                {
                    this.Pages.RemoveAt(index);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns null for an index at or past the end; a negative index goes on to the list
        /// indexer, which throws.
        /// </summary>
        internal PageObject PageObjectAtIndex(int index)
        {
            if (index < this.Pages.Count)
            {
                return this.Pages[index];
            }

            return null;
        }
        /// <summary>
        /// Records this container's own assembly name for the page, unlike Insert, which takes the
        /// name from the caller.
        /// </summary>
        internal void Add(Type type)
        {
            this.Pages.Add(new PageObject(type, this.GetType().Assembly.FullName, null, null));
        }

        /// <summary>
        /// Removes the first element equal to o and ignores an object that is not in the list.
        /// </summary>
        internal void RemovePageObject(PageObject o)
        {
            if (this.Pages.Contains(o))
            {
                this.Pages.Remove(o);
            }

        }
    }
}
