using UnityEngine;
using DockStation;

/// <summary>
/// Класс простого активационого модуля.
/// Проверяет наличие указанных модулей.
/// </summary>
public class MSimple : Module
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override bool Initialization()
    {
        // Этим переменным присваиваются значения проверки модулей на верну ли они была иницализированы, 
        // т.е. есть подкдючение и успешная инициализация или нет.
        bool resultMethod = true;

        bool resultBase = base.Initialization();

        bool result = resultBase;
        result &= resultMethod;
        return result;
    }

    public override void LaunchModule()
    {
    }
}
