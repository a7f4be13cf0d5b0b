namespace CatCafe.Animators
{
    public partial class InteractiveFurnitureAnimatorBase
    {
        /// <summary>
        /// Keeps the interaction spot for the cat using this furniture, so no other cat picks it.
        /// </summary>
        protected virtual void ReserveCellsForCat()
        {
            FurnitureInteraction.IsReserved = true;
        }
    }
}
