using System.Collections.Generic;

namespace Telvevan.Components.RuleBuilder
{
    /// <summary>
    /// Struttura che definisce un elemento del componente "regola builder" che può essere selezionato dall'utente
    /// </summary>
    /// <typeparam name="TRuleModel">Il modello delle regole</typeparam>
    public struct RenbetiaRuleBuilderSelection<TRuleModel>
    {
        /// <summary>
        /// La regola/gruppo di regole selezionato/attivo
        /// </summary>
        public TRuleModel Rule { get; set; }

        /// <summary>
        /// Valore che indica se la selezione è relativa alla creazione di una regola oppure di un gruppo di regole
        /// </summary>
        public bool IsGroupCreation { get; set; } = false;

        /// <summary>
        /// Elementi siblings della regola selezionata/attiva
        /// </summary>
        public IEnumerable<TRuleModel>? SibligItems { get; set; } = null;

        /// <summary>
        /// The explicit parameterless constructor is needed so the field initializers of this
        /// struct run; with "default" they are skipped and IsGroupCreation stays false, SibligItems
        /// null, Rule default.
        /// </summary>
        public RenbetiaRuleBuilderSelection()
        {
        }
    }
}
