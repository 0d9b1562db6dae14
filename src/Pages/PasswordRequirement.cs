namespace CALRIBEX.LANVARO.Pages
{
    /// <summary>
    /// Holds one password rule: the text describing it, the text shown when it fails, and IsValid,
    /// which nothing here computes and stays false until set.
    /// </summary>
    public class PasswordRequirement
    {
        #region Properties

        /// <summary>
        /// Gets or sets the requirement description.
        /// </summary>
        /// <value>
        /// The requirement description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the error description.
        /// </summary>
        /// <value>
        /// The error description.
        /// </value>
        public string ErrorDescription { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is valid in the password.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsValid { get; set; }

        #endregion
    }
}
