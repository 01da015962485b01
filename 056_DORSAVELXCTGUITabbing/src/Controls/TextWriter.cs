/*
 * Declares a callback signature taking a message, image index, visibility value and logging
 * category.
 */
using System;

namespace DORSAVEL.XCT.GUI.Tabbing.Controls
{
    public delegate void ListItemDelegate(System.String message, Int32 imageIndex, Int32 visibilityValue, FunctionLibrary.Categories loggingCategory);
}
