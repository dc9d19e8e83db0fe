using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using AlnoNo.Database.Entities;

namespace AlnoNo.Database.Repositories
{
    /// <summary>
    /// The projects table
    /// </summary>
    public interface IProjectRepository
    {
        /// <summary>
        /// All projects in storage order.
        /// </summary>
        List<ProjectEntity> GetAll();

        /// <summary>
        /// All projects sorted by a column.
        /// </summary>
        /// <param name="direction">ascending or descending</param>
        /// <param name="orderBy">the column, e.g. p => p.Name</param>
        List<ProjectEntity> GetAllOrdered<TKey>(OrderDirection direction, Expression<Func<ProjectEntity, TKey>> orderBy);

        /// <summary>
        /// Inserts a new project (<see cref="ProjectEntity.Id"/> 0, which then gets its id) or updates an existing one.
        /// </summary>
        void Save(ProjectEntity project);

        /// <summary>
        /// Deletes the project with the id of <paramref name="project"/>.
        /// </summary>
        void Delete(ProjectEntity project);

        /// <summary>
        /// The projects that match a condition.
        /// </summary>
        IEnumerable<ProjectEntity> Query(Expression<Func<ProjectEntity, bool>> predicate);
    }
}
