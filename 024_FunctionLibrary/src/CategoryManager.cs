using System;

namespace FunctionLibrary
{
    /// <summary>
    /// Activates a category for the messages logged while an instance lives: the constructor makes
    /// the category active and raises CategoryActivated, Dispose makes the category that was active
    /// before active again. Categories nest. A logging session (from the first message logged until
    /// the log buffer is cleared) raises CategoryActivated only once per category.
    /// </summary>
    public class CategoryManager : IDisposable
    {
        private static Categories activeCategory = Categories.None;
        private static bool sessionActive;
        private static readonly System.Collections.Generic.HashSet<Categories> sessionCategories =
            new System.Collections.Generic.HashSet<Categories>();

        private readonly Categories previousCategory;
        private bool disposed;

        public static event CategoryDelegate CategoryActivated;

        public static Categories ActiveCategory
        {
            get { return activeCategory; }
        }

        public CategoryManager(Categories category)
        {
            previousCategory = activeCategory;
            activeCategory = category;
            if (!sessionActive || sessionCategories.Add(category))
            {
                CategoryActivated?.Invoke(category);
            }
        }

        public static void StartLoggingSession()
        {
            sessionActive = true;
            sessionCategories.Clear();
            sessionCategories.Add(activeCategory);
        }

        public static void EndLoggingSession()
        {
            sessionActive = false;
            sessionCategories.Clear();
        }

        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;
                activeCategory = previousCategory;
            }
        }
    }
}
