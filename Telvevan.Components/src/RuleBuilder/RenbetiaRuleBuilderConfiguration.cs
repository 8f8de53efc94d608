using System;
using System.Collections.Generic;

namespace Telvevan.Components.RuleBuilder
{
    /// <summary>
    /// Classe di configurazione per i componenti "rule builder"
    /// </summary>
    public class RenbetiaRuleBuilderConfiguration<TConditionType> where TConditionType : struct, Enum
    {
        /// <summary>
        /// Definisce come comportarsi con gli operatori di tipo And/Or tra condizini diverse di uno stesso gruppo:
        /// * Se la modalità è "CHANGE" quando si cambia l'operatore di una condizione, esso viene propagato su tutte le condizioni dello stesso gruppo
        /// * Se la modalità è "NONE" il cambio dell'operatore non comporta nessun cambiamento su altre condizioni del gruppo
        /// </summary>
        public HexeRuleBuilderGroupConditionMode GroupConditionMode { get; set; }

        /// <summary>
        /// I tipi/definizioni di condizione definibili con il "rule builder"
        /// </summary>
        public required List<RenbetiaConditionsTypeDefinition<TConditionType>> ConditionsTypes { get; set; }

        /// <summary>
        /// Indica se mostrare o meno il pulsante per la creazione di un gruppo di condizioni
        /// </summary>
        public bool AreGroupsDisabled { get; set; } = false;

        /// <summary>
        /// Indica il numero massimo di regole
        /// </summary>
        public int? LimitVisibleRules { get; set; } = null;

        /// <summary>
        /// Consente di sovrascrivere il testo di default del pulsante che permette l'aggiunta di una condizione
        /// </summary>
        public string? AddButtonText { get; set; } = null;

        /// <summary>
        /// Consente di sovrascrivere il testo di default del pulsante che permette l'aggiunta di un gruppo di condizioni
        /// </summary>
        public string? AddGroupButtonText { get; set; } = null;

        /// <summary>
        /// Consente di sovrascrivere il testo di default dell'etichetta condizione per un gruppo di condizioni
        /// </summary>
        public string? GroupConditionsName { get; set; } = null;
    }
}
