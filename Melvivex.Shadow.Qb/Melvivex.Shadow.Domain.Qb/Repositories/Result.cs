/*
 * Routes an outcome to one of two callbacks supplied at construction. Error passes a ResultError
 * to the error callback, and Success passes the entity to the success callback.
 */
using System;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class Result<TEntity>
    {
        readonly Action<ResultError> _onError;
        readonly Action<TEntity> _onSuccess;

        public Result(Action<ResultError> onError, Action<TEntity> onSuccess)
        {
            _onError = onError;
            _onSuccess = onSuccess;
        }
        
        public void Error(ResultError resultError)
        {
            _onError(resultError);
        }

        public void Success(TEntity entity)
        {
            _onSuccess(entity);
        }
    }
}
