/*
 * Records which screens and components are skinned; the On methods return an ISkinConfiguration,
 * so calls can be chained.
 */
using System;

namespace VALNEVIK.Huxley.UI.Framework.Skin
{
    public interface ISkinConfiguration
    {
        bool IsScreenOn(Type screen);
        bool IsComponentOn(Type component);

        ISkinConfiguration ScreenOn(Type screen);
        ISkinConfiguration ComponentOn(Type component);

        ISkinConfiguration ScreenOn<TType>();
        ISkinConfiguration ComponentOn<TType>();
    }
}
