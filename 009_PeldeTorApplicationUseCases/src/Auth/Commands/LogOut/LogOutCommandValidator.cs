/*
 * Declares no rules, so every logout command passes this validator.
 */
using FluentValidation;

namespace PeldeTor.Application.Use_Cases.Auth.Commands.LogOut;
public class LogOutCommandValidator : AbstractValidator<LogOutCommand>
{ }
