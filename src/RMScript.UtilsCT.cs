/*
 * Each call adds its own immediate trigger, named from a shared counter, and puts ModifyProtoUnit
 * effects for one player's proto unit into it. Health gets one effect; ranged attack gets three,
 * one per target kind, all with the same amount and each with its own percent.
 */
using System;

public partial class RMScript
{
    private void UtilsCT_ModifyUnitHealth(int playerId, string protoUnit, float amount, float percent)
    {
        CreateTrigger("UtilsCT_ModifyUnitHealth_" + m_CurrentCTTriggerIndex, true, true);
        m_CurrentCTTriggerIndex++;
        TriggerEffect_ModifyProtoUnit(playerId, protoUnit, "Hitpoints", amount, percent);
    }

    private void UtilsCT_ModifyUnitRangedDPS(int playerId, string protoUnit, float amount, float vsUnits, float vsBuildings, float vsShips)
    {
        CreateTrigger("UtilsCT_ModifyUnitRangedDPS_" + m_CurrentCTTriggerIndex, true, true);
        m_CurrentCTTriggerIndex++;
        // The effects attach to the trigger created just above, so creating the trigger must come
        // first.
        TriggerEffect_ModifyProtoUnit(playerId, protoUnit, "RangedAttackVsUnits", amount, vsUnits);
        TriggerEffect_ModifyProtoUnit(playerId, protoUnit, "RangedAttackVsBuildings", amount, vsBuildings);
        TriggerEffect_ModifyProtoUnit(playerId, protoUnit, "RangedAttackVsShips", amount, vsShips);
    }
}
