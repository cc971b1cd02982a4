/*
 * Adapts a delegate into Android's IParcelableCreator. CreateFromParcel forwards the parcel to the
 * supplied function, and NewArray returns a T array of the requested size with every slot null.
 */
using System;
using Android.OS;

// ReSharper disable once CheckNamespace
/// <summary>
/// Generic parcelable creator.
/// </summary>
public class GenericParcelableCreator<T> : Java.Lang.Object, IParcelableCreator where T : Java.Lang.Object, new()
{
    private readonly Func<Parcel, T> _createFunc;

    public GenericParcelableCreator(Func<Parcel, T> createFromParcelFunc)
    {
        _createFunc = createFromParcelFunc;
    }

    public Java.Lang.Object CreateFromParcel(Parcel parcel)
    {
        return _createFunc(parcel);
    }

    public Java.Lang.Object[] NewArray(int size)
    {
        return new T[size];
    }
}
