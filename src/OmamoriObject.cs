using UnityEngine;

/// <summary>
/// Classe que representa o objeto Omamori retornado pelo backend
/// </summary>
public class OmamoriObject : Element
{
    /// <summary>
    /// Recupera o tipo do equipamento correspondente à classe
    /// </summary>
    /// <returns>Tipo do equipamento</returns>
    public override string GetElementType()
    {
        return EquipType.Omamori.ToString();
    }

    /// <summary>
    /// Recupera o id do tipo do equipamento correspondente à classe
    /// </summary>
    /// <returns>Id do tipo do equipamento</returns>
    public override int GetTypeID()
    {
        // Fixed numeric type id paired with EquipType.Omamori, which the backend uses.
        return 9;
    }
}
