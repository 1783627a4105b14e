/*
 * Lets FluentValidation resolve validators through the current service locator instead of
 * constructing them directly.
 */
using FluentValidation;
using CommonServiceLocator;

namespace Melvivex.Shadow.Dynamics.Validator
{
    public class ValidatorFactory : ValidatorFactoryBase
    {
        public override IValidator CreateInstance(System.Type validatorType)
        {
            return (IValidator)ServiceLocator.Current.GetInstance(validatorType);
        }
    }
}
