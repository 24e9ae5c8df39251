// Stand-in for the host property grid's interfaces (torneTec.Visualization.PropertyGrid) that
// objects implement to show lists, offer add/remove and restrict enum choices.
using System;

namespace torneTec.Visualization.PropertyGrid
{
    /// <summary>
    /// A collection whose items the grid shows as rows.
    /// </summary>
    public interface IPropertyGridBaseList
    {
        int Count { get; }

        object Item(int index);

        Type ListItemType { get; }
    }

    /// <summary>
    /// Raised when the items of a list change.
    /// </summary>
    public interface INotifyListChanged
    {
        event EventHandler ListChanged;
    }

    /// <summary>
    /// A list to which the grid can add an item.
    /// </summary>
    public interface IProvideAdd
    {
        void Add();
    }

    /// <summary>
    /// Whether adding is possible now.
    /// </summary>
    public interface IProvideAddEx
    {
        bool IsAddPossible { get; }

        event EventHandler AddStateChanged;
    }

    /// <summary>
    /// A list from which the grid can remove an item.
    /// </summary>
    public interface IProvideRemove
    {
        void Remove(int index);
    }

    /// <summary>
    /// Whether removing is possible now.
    /// </summary>
    public interface IProvideRemoveEx
    {
        bool IsRemovePossible { get; }

        event EventHandler RemoveStateChanged;
    }

    /// <summary>
    /// Limits the enum values offered for a property.
    /// </summary>
    public interface IRestrictEnumeration
    {
        bool IsValidEnumValue(string propertyName, Type enumType, object enumValue);
    }
}
