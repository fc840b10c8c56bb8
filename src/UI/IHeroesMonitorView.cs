/*
 * Per-unit hero monitor. For each Units value, callers can show or hide it, mark damage or dying,
 * set health and attach a click callback.
 */
using System;

using Mars.Mission;

namespace Mars.UI
{
    public interface IHeroesMonitorView
    {
        void Show();
        void Hide();
        void ShowUnit(Units unit);
        void HideUnit(Units unit);
        void ShowUnitDying(Units unit);
        void ShowUnitDamaged(Units unit);
        void SetHealth(Units unit, float health);
        void AddClickListener(Units unit, Action onClick);
    }
}
