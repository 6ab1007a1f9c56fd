/*
 * Settings keyed by a type that the caller chooses, stored through an IDataStore dependency;
 * SetSetting takes any object, values are read back as enum, int or bool, and listeners are
 * registered per setting.
 */
using BrataRen.Framework.Services.Database;
using System;

namespace BrataRen.Framework.Services.Settings
{
    public interface ISettings<TSettingsType>: IProvider, IHasOPDependency<IDataStore>
    {
        void AddSettingsListener(TSettingsType type, Action listener);
        void RemoveSettingsListener (TSettingsType type, Action listener);
        void SetSetting(TSettingsType type, System.Object value);

        T GetSettingEnum<T>(TSettingsType type);
        int GetSettingInt(TSettingsType type);
        bool GetSettingBool(TSettingsType type);
    }
}
