// Aliases whose target is still out of the build; they move into GlobalUsings.cs as their target comes in.

