/*
 * Lists the kinds of applied load, tagging each member with a LocalizableDescription attribute
 * that names a key in Ever.Resource.
 */
namespace StructureSolver {
    /// <summary>
    /// Enumerazione del tipo di carico applicato
    /// </summary>
    public enum TypeLoadPattern { 
        /// <summary>
        /// Numbering starts at 1, so the later members take 2 through 5 and 0 is not a defined
        /// value.
        /// </summary>
        [FriendlyEnumValues.LocalizableDescription("concForce", typeof(Ever.Resource))] 
        concForce = 1, 
        [FriendlyEnumValues.LocalizableDescription("uniformNormalLoading", typeof(Ever.Resource))]
        uniformNormalLoading, 
        [FriendlyEnumValues.LocalizableDescription("partialUniformNormalLoading", typeof(Ever.Resource))]
        partialUniformNormalLoading, 
        [FriendlyEnumValues.LocalizableDescription("uniformParallelLoading", typeof(Ever.Resource))]
        uniformParallelLoading, 
        [FriendlyEnumValues.LocalizableDescription("partialUniformParallelLoading", typeof(Ever.Resource))]
        partialUniformParallelLoading
    }
}
